// The host's stand-in for the hero scenes' files: the shop carousel, the sticky mat crane and the sticky home. Objects the code
// instantiates are templates kept under an inactive "Prefabs" object; references that sit on the same object are wired to it.
using System.Linq;
using System.Reflection;
using Syvitix.Assets.Code.Component.GameScene.FlyingText;
using Syvitix.Assets.Code.Component.HeroChosenScene;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreview;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreviewContainer;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroNamePanel;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroStickyHomeRest;
using Syvitix.Assets.Code.Component.HeroChosenScene.ScrollList;
using Syvitix.Assets.Code.Component.HeroChosenScene.StickyMatMini;
using Syvitix.Assets.Code.Component.HeroChosenScene.TutorialManagerHeroChosen;
using Syvitix.Assets.Code.Component.StickyHomeScene;
using Syvitix.Assets.Code.Component.StickyHomeScene.ClockFlyingDigit;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickyEgg;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickyHomeBacgroundSpawnArea;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickyListElement;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickySelectMenu;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickyTimerLeft;
using Syvitix.Assets.Code.Component.StickyHomeScene.Uped;
using Syvitix.Assets.Code.Component.StickyMatScene;
using Syvitix.Assets.Code.Component.StickyMatScene.Button;
using Syvitix.Assets.Code.Component.StickyMatScene.Cran;
using Syvitix.Assets.Code.Component.StickyMatScene.PrizeBoard;
using Syvitix.Assets.Code.Component.StickyMatScene.StcikyBallContainer;
using Syvitix.Assets.Code.Component.StickyMatScene.StickyGrabPointer;
using Syvitix.Assets.Code.Component.StickyMatScene.TutorilaStickymatManager;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Scene = Syvitix.Assets.Code.Util.Scene.Scene;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Each of the three lambdas below goes into the Content table and runs when Build calls
        /// it. At that point the scene root is still inactive, so nothing added here gets Awake or
        /// OnEnable until Build activates the root, after every reference has been set.
        /// </summary>
        static partial void AddHeroScenesContent()
        {
            // The hero shop scene. It builds a carousel with one preview template per hero,
            // forwards the carousel's events to the scene manager, and adds an action button whose
            // five state buttons each call a manager handler.
            Content[Scene.HeroChosen] = root =>
            {
                // Build added the manager object before running this lambda. The includeInactive
                // argument has to be true here because the root is still inactive, and the lookup
                // would otherwise not find the manager.
                var shop = root.GetComponentInChildren<HeroChosenSceneComponent>(true);
                // Every call to Templates creates a new inactive "Prefabs" holder under this root.
                // Templates are parented there so they stay dormant after the root is activated.
                var prefabs = Templates(root);
                // The ScrollRect, carousel, prefab dictionary and Swipe all sit on one object. The
                // carousel reaches the dictionary only through the field assigned a few lines
                // below.
                var list = Add(root, "HeroList", typeof(ScrollRect), typeof(AutoScrollHeroChosebList), typeof(AutoScrollListPrefabDictionaryComponent), typeof(Swipe));
                var carousel = list.GetComponent<AutoScrollHeroChosebList>();
                // ScrollContent creates the "Content" child and stores it in ScrollRect.content.
                // The next line reads that content back, so these two lines must stay in this
                // order.
                carousel.ScrollRect = ScrollContent(list);
                carousel.ElementsContainer = carousel.ScrollRect.content.gameObject;
                carousel.ScrollElementCamered = Add(list, "Mirrored");
                // This is the carousel's empty element template: an Animation with a "Holder"
                // child, kept under the inactive holder.
                carousel.emptyElement = Add(prefabs, "Element", typeof(Animation));
                Add(carousel.emptyElement, "Holder");
                carousel.AutoScrollListPrefabDictionaryComponent = list.GetComponent<AutoScrollListPrefabDictionaryComponent>();
                // Each hero gets one preview template, named after the hero's string form plus
                // "Preview" (a hero printing as X gives "XPreview"). The template is tagged with
                // its HeroName and registered in the dictionary under that same name.
                foreach (var hero in HeroNameExtensions.GetHeroNameList())
                {
                    var preview = Add(prefabs, hero + "Preview", typeof(Animator), typeof(Image), typeof(HeroChosenPreviewConmponent));
                    preview.GetComponent<HeroChosenPreviewConmponent>().HeroName = hero;
                    carousel.AutoScrollListPrefabDictionaryComponent.HeroPreviewList.Add(new HeroPreview { HeroName = hero, HeroPreviewPrefab = preview });
                }
                // These four listeners are added at runtime rather than serialised. Each carousel
                // event calls the shop manager's matching handler.
                carousel.OnHeroChange.AddListener(shop.OnHeroChanged);
                carousel.OnHeroMove.AddListener(shop.OnHeroMove);
                carousel.OnStopScroll.AddListener(shop.OnStopHeroScroll);
                carousel.OnStickyPreviewClick.AddListener(shop.OnHeroPreviewClick);
                var button = Add(root, "ActionButton", typeof(HeroChoasenActionButtonNewComponent)).GetComponent<HeroChoasenActionButtonNewComponent>();
                // StateButton writes each child button into the private field of the action button
                // whose name equals the string given, so these five strings must match those field
                // names exactly.
                StateButton(button, "ChosenButton", shop.OnChosenHeroClick);
                StateButton(button, "SelectButton", shop.OnSelectClick);
                StateButton(button, "InRestButton", shop.OnStickyHomeClick);
                StateButton(button, "InStickyMatButton", shop.OnStickyMatClick);
                StateButton(button, "BuyByInAppButton", shop.OnBuyByInAppClick);
                Add(root, "HeroNamePanel", typeof(Animator), typeof(HeroNamePanelComponent));
                Add(root, "StickyMatMini", typeof(Animator), typeof(StickyMatMiniComponent));
                Add(root, "RestPrice", typeof(Text), typeof(HeroStickyHomeRestPriceTextComponent));
                // This adds the shop's tutorial manager. The camera's shared panels are added only
                // if it has none yet.
                SharedTutorial<TutorialmanagerHeroChosenComponent>(root, Scene.HeroChosen);
            };

            // The crane scene. It wires two buttons, a prize ball with one texture per hero, a
            // ball container, the crane with its top panel and grabber, and a pointer whose
            // collisions report a grabbed ball.
            Content[Scene.StickyMat] = root =>
            {
                var mat = root.GetComponentInChildren<StickyMatSceneManager>(true);
                var prefabs = Templates(root);
                // "RightButton" and "DropButton" have the same component type. They differ only in
                // where they are assigned below: drop becomes the crane's ActionButton, and right
                // goes to both the crane's and the manager's RigthButton.
                var right = Add(root, "RightButton", typeof(Animator), typeof(StickyMatButtonComponent)).GetComponent<StickyMatButtonComponent>();
                var drop = Add(root, "DropButton", typeof(Animator), typeof(StickyMatButtonComponent)).GetComponent<StickyMatButtonComponent>();
                Add(root, "PrizeBoard", typeof(Animator), typeof(PrizeBoardComponent));
                var ball = Add(root, "PrizeBall", typeof(Animator), typeof(ButtonStickyBallComponent)).GetComponent<ButtonStickyBallComponent>();
                ball.HeroPreviewSprite = Add(ball.gameObject, "HeroPreview", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
                // The prize ball's sprite is built from a 1×1 texture over the full rect. Its
                // pivot is Vector2.one / 2, which is (0.5, 0.5), the centre.
                ball.HeroPreviewSprite.sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.one / 2f);
                // Each hero gets one 128×128 texture, named with the hero's ToString so it can be
                // matched to that hero.
                foreach (var hero in HeroNameExtensions.GetHeroNameList())
                    ball.HeroPreviewTextureList.Add(new HeroTexture2D { HeroName = hero, Texture2D = new Texture2D(128, 128) { name = hero.ToString() } });
                // The ball container instantiates this StickyBall template, which has a
                // Rigidbody2D and a CircleCollider2D and sits under the inactive holder.
                Add(root, "Balls", typeof(StickyBallContainerComponent)).GetComponent<StickyBallContainerComponent>().StickyballPrefab =
                    Add(prefabs, "StickyBall", typeof(Rigidbody2D), typeof(CircleCollider2D));
                var cran = Add(root, "Cran", typeof(Animator), typeof(CranComponent)).GetComponent<CranComponent>();
                var top = Add(root, "TopPanel", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(TopPanelComponent));
                // HingeJoint2D appears twice in this list, so the grabber carries two joints.
                // Further down, both joint fields of the crane receive the one that GetComponent
                // returns.
                var grabber = Add(top, "Grabber", typeof(Animator), typeof(HingeJoint2D), typeof(HingeJoint2D));
                // The left border is an EdgeCollider2D object placed at the scene root. When the
                // top panel raises OnLeftBorderCollision, the crane's LeftBorderCollision runs.
                top.GetComponent<TopPanelComponent>().LeftBorder = Add(root, "LeftBorder", typeof(EdgeCollider2D));
                top.GetComponent<TopPanelComponent>().OnLeftBorderCollision.AddListener(cran.LeftBorderCollision);
                cran.TopCranPanelRigidbody2D = top.GetComponent<Rigidbody2D>();
                // The top panel's Rigidbody2D has its gravity scale set to 0, so gravity does not
                // pull it down.
                cran.TopCranPanelRigidbody2D.gravityScale = 0;
                cran.CranAnimator = cran.GetComponent<Animator>();
                cran.GraberAnimator = grabber.GetComponent<Animator>();
                cran.GrabberWithTopHingeJoint2D = cran.GrabberWithLineHingeJoint2D = grabber.GetComponent<HingeJoint2D>();
                cran.ActionButton = drop;
                cran.RigthButton = mat.RigthButtonComponent = right;
                var pointer = Add(root, "Pointer", typeof(BoxCollider2D), typeof(StickyGrabPointerComponent)).GetComponent<StickyGrabPointerComponent>();
                // Both the crane and the scene manager listen to the pointer's OnCollisionEnter.
                // They are added in this order, crane first.
                pointer.OnCollisionEnter.AddListener(cran.OnStickyBallGrabed);
                pointer.OnCollisionEnter.AddListener(mat.OnStikyBallGrabed);
                SharedTutorial<TutorialStickyMatManagerComponent>(root, Scene.StickyMat);
            };

            // The sticky home scene. Per-hero templates go into the gallery and the background
            // area, and two ended lists share one element template. The egg, the "Uped" entry, the
            // clock digits, the select menu and the timer are added after that.
            Content[Scene.StickyHome] = root =>
            {
                var home = root.GetComponentInChildren<StickyHomeSceneComponent>(true);
                var prefabs = Templates(root);
                var gallery = Add(root, "Gallery", typeof(StickiPreviewGallery)).GetComponent<StickiPreviewGallery>();
                // The background component gets two spawn areas, "LeftArea" and "RightArea", both
                // as children of its own object.
                var area = Add(root, "Background", typeof(StickyHomeBacgroundSpawnAreaComponent)).GetComponent<StickyHomeBacgroundSpawnAreaComponent>();
                area.SpawnAreas.Add(Add(area.gameObject, "LeftArea"));
                area.SpawnAreas.Add(Add(area.gameObject, "RightArea"));
                // Each hero adds two templates: "<hero>ListElement" for the gallery and
                // "<hero>Sticky", a SpriteRenderer, for the background area. Both are keyed by the
                // same HeroName.
                foreach (var hero in HeroNameExtensions.GetHeroNameList())
                {
                    gallery.PrefabByHeroNames.Add(new PrefabByHeroName { HeroName = hero, Prefab = Add(prefabs, hero + "ListElement", typeof(Animator), typeof(StickyListElementComponent)) });
                    area.PrefabByHeroNames.Add(new PrefabByHeroName { HeroName = hero, Prefab = Add(prefabs, hero + "Sticky", typeof(SpriteRenderer)) });
                }
                // This single "ListElement" template, an Animation with an "Image" child, is
                // shared by both ended lists.
                var element = Add(prefabs, "ListElement", typeof(Animation));
                Add(element, "Image");
                // EndedList builds the two lists the same way, differing only in name. Both get
                // the same template and gallery, and both report hero changes to
                // OnSelectedPreviewHeroChange.
                home.AutoScrollListEndedComponentFirst = EndedList(root, "FirstList", element, gallery, home);
                home.AutoScrollListEndedComponentSecond = EndedList(root, "SecondList", element, gallery, home);
                home.StickyEggContainer = Add(root, "EggContainer");
                // The egg is created as a child of the container assigned just above. On the next
                // line, EggAnimator is read from the egg's own object.
                home.StickyEggComponent = Add(home.StickyEggContainer, "Egg", typeof(Animator), typeof(SpriteRenderer), typeof(Animation), typeof(PolygonCollider2D), typeof(StickyEggComponent)).GetComponent<StickyEggComponent>();
                home.StickyEggComponent.EggAnimator = home.StickyEggComponent.GetComponent<Animator>();
                // Only one UpedComponent is added to UpedComponentList.
                home.UpedComponentList.Add(Add(root, "Uped", typeof(Animator), typeof(UpedComponent)).GetComponent<UpedComponent>());
                // The clock digits component spawns flying text from the "FlyingText" template
                // kept under the holder.
                Add(root, "ClockDigits", typeof(ClokcFlyingDigitComponent)).GetComponent<ClokcFlyingDigitComponent>().FlyingTextPrefab =
                    Add(prefabs, "FlyingText", typeof(Animator), typeof(FlyingTextComponent));
                Add(root, "SelectMenu", typeof(Animator), typeof(StickySelectMenuComponent));
                Add(root, "Timer", typeof(StickyTimerLeftComponent));
            };
        }

        /// <summary>An inactive holder for the objects the code instantiates (prefabs).</summary>
        private static GameObject Templates(GameObject root)
        {
            // Add with no component types gives an object that has only its Transform.
            var prefabs = Add(root, "Prefabs");
            // The holder stays inactive after Build activates the root, so its children never run
            // in the scene. They are only there to be instantiated.
            prefabs.SetActive(false);
            return prefabs;
        }

        private static ScrollRect ScrollContent(GameObject list)
        {
            // The object is created with a RectTransform because ScrollRect.content is a
            // RectTransform. The cast on the assignment below relies on that.
            var content = new GameObject("Content", typeof(RectTransform));
            // Passing false keeps the new object's local position, rotation and scale rather than
            // its world ones.
            content.transform.SetParent(list.transform, false);
            var scroll = list.GetComponent<ScrollRect>();
            scroll.content = (RectTransform)content.transform;
            return scroll;
        }

        private static void StateButton(HeroChoasenActionButtonNewComponent owner, string field, UnityAction click)
        {
            // Each state button is a child of the action button's object, named after the field it
            // will be assigned to.
            var button = Add(owner.gameObject, field, typeof(Button)).GetComponent<Button>();
            // Every state button gets a "Text" child holding a Text component.
            Add(button.gameObject, "Text", typeof(Text));
            button.onClick.AddListener(click);
            // The lookup covers non-public instance fields only, so a public field with that name
            // is not found. When GetField returns null, the SetValue call throws a
            // NullReferenceException.
            typeof(HeroChoasenActionButtonNewComponent).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, button);
        }

        private static AutoScrollListEndedComponent EndedList(GameObject root, string name, GameObject element, StickiPreviewGallery gallery, StickyHomeSceneComponent home)
        {
            // Each ended list puts its ScrollRect, list component and Swipe on a single object
            // under the root.
            var go = Add(root, name, typeof(ScrollRect), typeof(AutoScrollListEndedComponent), typeof(Swipe));
            var list = go.GetComponent<AutoScrollListEndedComponent>();
            // ScrollContent has to run before ElementsContainer is read on the next line, because
            // it is what creates ScrollRect.content.
            list.ScrollRect = ScrollContent(go);
            list.ElementsContainer = list.ScrollRect.content.gameObject;
            list.ElementPrefab = element;
            list.StickiPreviewGallery = gallery;
            // Hero changes from either list arrive at the same home-scene handler.
            list.OnAutoScrollListEndedOnHeroChange.AddListener(home.OnSelectedPreviewHeroChange);
            return list;
        }
    }
}
