// The host's stand-in for the Game and Summary scene files and the Game scene's prefabs (hero, flies, bubbles, bonuses,
// effects), kept as active templates under an inactive "Prefabs" object of the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using Syvitix;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Component.GameScene;
using Syvitix.Assets.Code.Component.GameScene.AchieventsManager;
using Syvitix.Assets.Code.Component.GameScene.Background;
using Syvitix.Assets.Code.Component.GameScene.Bonus;
using Syvitix.Assets.Code.Component.GameScene.BonusesManager;
using Syvitix.Assets.Code.Component.GameScene.Bubble;
using Syvitix.Assets.Code.Component.GameScene.FliesManager;
using Syvitix.Assets.Code.Component.GameScene.Fly;
using Syvitix.Assets.Code.Component.GameScene.FlyingText;
using Syvitix.Assets.Code.Component.GameScene.Hero;
using Syvitix.Assets.Code.Component.GameScene.Hero.Effects;
using Syvitix.Assets.Code.Component.GameScene.Hero.Effects.Die;
using Syvitix.Assets.Code.Component.GameScene.Hero.Effects.Game;
using Syvitix.Assets.Code.Component.GameScene.HeroGameManager;
using Syvitix.Assets.Code.Component.GameScene.LeaderBoardUI;
using Syvitix.Assets.Code.Component.GameScene.Particles;
using Syvitix.Assets.Code.Component.GameScene.TutorialManager;
using Syvitix.Assets.Code.Component.SharedUi.CameraTutrial;
using Syvitix.Assets.Code.Component.SharedUi.Hearts;
using Syvitix.Assets.Code.Component.SharedUi.Hearts.Hert;
using Syvitix.Assets.Code.Component.SummaryScene;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using UnityEngine.UI;
using HeroComponent = Syvitix.Assets.Code.Hero;
using Object = UnityEngine.Object;
using Scene = Syvitix.Assets.Code.Util.Scene.Scene;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Rung i is placed LadderRungs - 1 - i steps of OneStepShift from TopPosition. With 8
        /// rungs, Rung0 is 7 steps away and Rung7 sits at TopPosition.
        /// </summary>
        private const int LadderRungs = 8;

        /// <summary>
        /// Registers a builder per scene in Content, each taking the scene's root object. Assigning
        /// by key replaces any builder already there.
        /// </summary>
        static partial void AddGameAndSummaryContent()
        {
            Content[Scene.Game] = BuildGameContent;
            // Needs a SummarySceneComponent under the root, inactive included; without one,
            // summary is null and the first assignment throws a NullReferenceException.
            Content[Scene.Summary] = root =>
            {
                var summary = root.GetComponentInChildren<SummarySceneComponent>(true);
                var canvas = Add(root, "TempCanvas");
                // The tag is set along with the name, so a lookup by tag finds this canvas.
                canvas.tag = "TempCanvas";
                summary.SceneContent = Add(canvas, "SummaryContent");
                // Each text gets a child object of its own with a Text component, and the field
                // takes that component.
                summary.CurrentScoreText = Add(summary.SceneContent, "SummaryScore", typeof(Text)).GetComponent<Text>();
                summary.BestScoreText = Add(summary.SceneContent, "SummaryBest", typeof(Text)).GetComponent<Text>();
                summary.Profit = Add(summary.SceneContent, "SummaryProfit", typeof(Text)).GetComponent<Text>();
                summary.ButtonX2Container = Add(summary.SceneContent, "ButtonX2");
            };
        }

        /// <summary>
        /// Builds the Game scene in a fixed order. Canvases come first, then the scene content's
        /// colliders, then templates and managers. A manager that points at another, such as
        /// bonuses at bubbles or the tutorial at all three containers, is built after it.
        /// </summary>
        private static void BuildGameContent(GameObject root)
        {
            // Needs a GameSceneManager somewhere under the root, inactive included; every later
            // assignment to manager depends on it.
            var manager = root.GetComponentInChildren<GameSceneManager>(true);
            var prefabs = Templates(root);
            var ui = Add(root, "TempCanvas");
            ui.tag = "TempCanvas";
            // UiPanel carries a CanvasGroup, so the manager's UiCanvasGroup is that same object's
            // component.
            manager.UiPanel = Add(ui, "UiPanel", typeof(CanvasGroup));
            manager.UiCanvasGroup = manager.UiPanel.GetComponent<CanvasGroup>();
            // A second canvas, tagged TempCanvasUI, keeps the background panel apart from the UI
            // panel.
            var uiBackground = Add(root, "TempCanvasUI");
            uiBackground.tag = "TempCanvasUI";
            manager.UiBackgroundPanel = Add(uiBackground, "UiBackgroundPanel");
            // SceneContent is both the manager's field and the parent of everything that lives in
            // the running scene, as opposed to the templates under prefabs.
            var content = manager.SceneContent = Add(root, "SceneContent");

            // The scene's colliders: walls (tag Wall), the top panel and the toxic goo at the bottom.
            GamePrefab(content, "LeftWall", "Wall", typeof(BoxCollider2D)).transform.position = new Vector3(-3f, 0f);
            // The walls share the Wall tag and sit at x = -3 and x = 3. With the panel at y = 5
            // and the goo at y = -5, they bound a field 6 wide and 10 high.
            GamePrefab(content, "RightWall", "Wall", typeof(BoxCollider2D)).transform.position = new Vector3(3f, 0f);
            GamePrefab(content, "TopPanel", "TopPanel", typeof(EdgeCollider2D)).transform.position = new Vector3(0f, 5f);
            GamePrefab(content, "ToxicGoo", "Toxic", typeof(PolygonCollider2D)).transform.position = new Vector3(0f, -5f);

            // The hero: one prefab for every HeroName, with its effects.
            var hero = GamePrefab(prefabs, "Hero", "Player", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator),
                typeof(HeroSpriteStateManagerComponent), typeof(HeroComponent));
            // Starts at x = -2.5, half a unit in from the left wall.
            hero.transform.position = new Vector3(-2.5f, 0f);
            // Effect templates carry no tag (null) and pair a ParticleSystem with their own
            // component.
            var toxicDie = GamePrefab(prefabs, "HeroToxicDie", null, typeof(ParticleSystem), typeof(HeroDieToxicComponent));
            var toxicSplash = GamePrefab(prefabs, "HeroToxicSplash", null, typeof(ParticleSystem), typeof(HeroToxicSplashComponent));
            var wallSplash = GamePrefab(prefabs, "HeroWallSplash", null, typeof(ParticleSystem), typeof(WallSplashEffectComponent));
            // One entry per HeroName value, all pointing at the same hero and effect templates.
            // For example, three names give three entries sharing one hero prefab.
            Add(content, "HeroGameManager", typeof(HeroGameManagerComponent)).GetComponent<HeroGameManagerComponent>().HeroGameList =
                Enum.GetValues(typeof(HeroName)).Cast<HeroName>().Select(n => new HeroGame
                {
                    HeroName = n, HeroPrefab = hero, HeroToxicDiePrefab = toxicDie, HeroToxicSplashEffectPrefab = toxicSplash, HeroWallSplashPrefab = wallSplash
                }).ToList();
            // Only the object and component are created here; no fields are set.
            Add(content, "Effects", typeof(EffectManager));

            // Flies: a normal and a big (golden) one always, the greedy ones during the bonus.
            var flyDie = GamePrefab(prefabs, "FlyDieParticles", null, typeof(ParticleSystem), typeof(FlyDieParticleComponent));
            // A single 4 by 6 spawn rect is shared by both regular flies.
            var flySpawn = GameRect(content, "FlySpawnRect", 4f, 6f);
            var flies = Add(content, "Flies", typeof(FliesManagerComponent)).GetComponent<FliesManagerComponent>();
            flies.ParticleContainer = Add(content, "FlyParticles");
            // Normal is built from FlyNormal and Big from FlyGolden. Both share the fly die
            // particles template.
            flies.FlyInGameList = new List<FlyInGame>
            {
                new FlyInGame { FlyName = FlyName.Normal, FlySpawnRect = flySpawn, FlyPrefab = Fly<FlyNormal>(prefabs, FlyName.Normal), FlyDieParticlesPrefab = flyDie },
                new FlyInGame { FlyName = FlyName.Big, FlySpawnRect = flySpawn, FlyPrefab = Fly<FlyGolden>(prefabs, FlyName.Big), FlyDieParticlesPrefab = flyDie }
            };
            // The greedy entry gets no FlySpawnRect. The three greedy rects are built instead as
            // children of the GreedyFlySpawnPositionRectContainer object below.
            flies.BonusGreedFlyInGame = new FlyInGameGreedy { FlyName = FlyName.Greedy, FlyPrefab = Fly<FlyBonus>(prefabs, FlyName.Greedy), FlyDieParticlesPrefab = flyDie };
            var greedyRects = GameRect(content, "GreedyFlySpawnRects", 6f, 8f, typeof(GreedyFlySpawnPositionRectContainer)).gameObject;
            // Three 2 by 2 rects at local x = 2i - 2, that is -2, 0 and 2, all at y = 2.
            for (var i = 0; i < 3; i++) GameRect(greedyRects, "GreedyRect" + i, 2f, 2f).localPosition = new Vector3(2f * i - 2f, 2f);

            // Toxic bubbles, spawned by the manager from its pool; they rise and pop on the top panel.
            var bubbleDie = GamePrefab(prefabs, "BubbleDieParticles", null, typeof(ParticleSystem), typeof(DieParticle));
            // Both bubble particle templates use DieParticle and differ only in name.
            var bubbleCreate = GamePrefab(prefabs, "BubbleCreateParticles", null, typeof(ParticleSystem), typeof(DieParticle));
            // The bubble manager sits on a 5 by 10 rect.
            var bubbles = GameRect(content, "Bubbles", 5f, 10f, typeof(BubbleManagerComponent)).GetComponent<BubbleManagerComponent>();
            bubbles.ParticleContainer = Add(content, "BubbleParticles");
            // A single list instance is given to both the manager and the pool, so both see the
            // same Small, Standart and Big entries.
            var bubbleGames = new List<BuubleGame>
            {
                Bubble<BuubleSmallComponent>(prefabs, BuubleName.Small, bubbleDie, bubbleCreate, bubbles.ParticleContainer),
                Bubble<BuubleMiddleComponent>(prefabs, BuubleName.Standart, bubbleDie, bubbleCreate, bubbles.ParticleContainer),
                Bubble<BuubleBigComponent>(prefabs, BuubleName.Big, bubbleDie, bubbleCreate, bubbles.ParticleContainer)
            };
            bubbles.BuubleInGames = bubbleGames;
            Add(content, "BubblePool", typeof(BuublePoolComponet)).GetComponent<BuublePoolComponet>().BuubleInGames = bubbleGames;

            // Bonuses: the heart (under a wrapper that its death removes), the freeze and the greedy bubbles.
            var bonusRect = GameRect(content, "BonusSpawnRect", 4f, 4f);
            // The heart template is a bare wrapper with the heart as its child, and the BonusGame
            // entry points at the wrapper, not the heart.
            var heartWrapper = GamePrefab(prefabs, "BonusHeart", null);
            var heart = GamePrefab(heartWrapper, "Heart", null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator),
                typeof(ParticleSystem), typeof(BonusHeart)).GetComponent<BonusHeart>();
            // Kinematic, so the physics step does not move the heart.
            heart.GetComponent<Rigidbody2D>().isKinematic = true;
            // The heart reuses the bubble die particles template and patrols the shared 4 by 4
            // bonus rect.
            heart.HeartDiePrefab = bubbleDie;
            heart.PatrolArea = bonusRect;
            var bonuses = Add(content, "Bonuses", typeof(BonusManagerComponent)).GetComponent<BonusManagerComponent>();
            bonuses.BonusContainer = Add(content, "BonusContainer");
            bonuses.ParticleContainer = Add(content, "BonusParticles");
            // Set from the bubble manager built above, which is why bubbles are built before
            // bonuses.
            bonuses.BubbleManagerComponent = bubbles;
            // All three bonuses generate in the same bonus rect. Freeze and Greedy get their
            // bubble templates from BonusBubble.
            bonuses.BonusesInGame = new List<BonusGame>
            {
                new BonusGame { BonusType = BonusType.Heart, BonusPrefab = heartWrapper, RectTransformForGenerate = bonusRect },
                new BonusGame { BonusType = BonusType.Freeze, BonusPrefab = BonusBubble<BonusFreezeBubble>(prefabs, bubbleDie, bonuses, bonusRect), RectTransformForGenerate = bonusRect },
                new BonusGame { BonusType = BonusType.Greedy, BonusPrefab = BonusBubble<BonusGreedyBubble>(prefabs, bubbleDie, bonuses, bonusRect), RectTransformForGenerate = bonusRect }
            };

            // The tutorial takes the fly, bubble and bonus containers, so all three managers must
            // exist before this line.
            var tutorial = Add(content, "Tutorial", typeof(TutorialManagerComponent)).GetComponent<TutorialManagerComponent>();
            tutorial.FlyContainer = flies.gameObject;
            tutorial.ToxicBubbleContainer = bubbles.gameObject;
            tutorial.BonusContainer = bonuses.BonusContainer;

            // The height ladder: rungs from the bottom (child 0) to the top.
            var ladder = Add(content, "LeaderBoard", typeof(Animator), typeof(LeaderBoardManagerComponent)).GetComponent<LeaderBoardManagerComponent>();
            // TopPosition and OneStepShift are read from the freshly added component, so its
            // defaults decide the rung layout. Each rung gets its own Animator.
            for (var i = 0; i < LadderRungs; i++)
                Add(ladder.gameObject, "Rung" + i, typeof(Animator), typeof(LeaderBoardUIElementComponent)).transform.localPosition =
                    ladder.TopPosition + ladder.OneStepShift * (LadderRungs - 1 - i);
            // The frame and score particle systems are separate objects under the scene content,
            // not children of the ladder.
            ladder.FrameParticleSystem = Add(content, "LadderFrameParticles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            ladder.ScoreParticleSystem = Add(content, "LadderScoreParticles", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            // The scene manager and the background are given the one ladder instance.
            manager.LeaderBoardManagerComponent = ladder;
            Add(content, "Background", typeof(Animator), typeof(BackgroundComponent)).GetComponent<BackgroundComponent>().LeaderBoardManagerComponent = ladder;

            // Only the object and component are created here; no fields are set.
            Add(content, "Achievements", typeof(AchievenetsManagerComponent));
            var flyingText = Add(content, "FlyingTextManager", typeof(FlyingTextManager)).GetComponent<FlyingTextManager>();
            // The flying text template pairs a Text with an Animator and FlyingTextComponent.
            // Instances go under the FlyingTexts container.
            flyingText.FlyingTextPrefab = GamePrefab(prefabs, "FlyingText", null, typeof(Text), typeof(Animator), typeof(FlyingTextComponent));
            flyingText.FlyingTextContainer = Add(content, "FlyingTexts");
        }

        /// <summary>What the round needs of MainScene: the heart prefab of the hearts row and the camera's tutorial panels for the
        /// in-game steps (one per step).</summary>
        private static void AddRoundUiToMainScene(GameObject mainScene)
        {
            // The heart prefab is replaced only when it is missing or lacks a HeartComponent; a
            // usable one is kept.
            var hearts = mainScene.GetComponentInChildren<HeartsContainerComponent>(true);
            if (hearts != null && (hearts.HeartPrefab == null || hearts.HeartPrefab.GetComponent<HeartComponent>() == null))
            {
                var holder = Add(hearts.gameObject, "HeartPrefabs");
                // The holder is inactive, so the template heart is not live while it stays a child
                // of the hearts row.
                holder.SetActive(false);
                var heart = Add(holder, "Heart", typeof(Animator), typeof(HeartComponent)).GetComponent<HeartComponent>();
                heart.Animator = heart.GetComponent<Animator>();
                // The right half, left half and blood each get a child object of their own with a
                // ParticleSystem.
                heart.RightHalf = Add(heart.gameObject, "RightHalf", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                heart.LeftHalf = Add(heart.gameObject, "LeftHalf", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                heart.Blood = Add(heart.gameObject, "Blood", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                hearts.HeartPrefab = heart.gameObject;
            }
            var camera = mainScene.GetComponentInChildren<CameraTutorialComponent>(true);
            // Panels are built only when the camera tutorial exists and its list is empty, so a
            // second call adds none.
            if (camera == null || camera.CameraTutorialPanelInformationList.Any()) return;
            foreach (TutorialInGame step in Enum.GetValues(typeof(TutorialInGame)))
            {
                // One panel per TutorialInGame value, named TutorialPanel plus that value. Each
                // starts inactive with its own Text child.
                var panel = Add(camera.gameObject, "TutorialPanel" + step, typeof(CameraTutrialPanelComponent)).GetComponent<CameraTutrialPanelComponent>();
                panel.DescriptionText = Add(panel.gameObject, "TutorialText", typeof(Text)).GetComponent<Text>();
                panel.gameObject.SetActive(false);
                camera.CameraTutorialPanelInformationList.Add(new CameraTutorialPanelInformation { TutorialInGame = step, CameraTutrialPanelComponent = panel });
            }
        }

        /// <summary>
        /// Add plus an optional tag; a null tag leaves the object's tag unchanged.
        /// </summary>
        private static GameObject GamePrefab(GameObject parent, string name, string tag, params Type[] components)
        {
            var go = Add(parent, name, components);
            if (tag != null) go.tag = tag;
            return go;
        }

        private static RectTransform GameRect(GameObject parent, string name, float width, float height, params Type[] components)
        {
            // The RectTransform is requested at creation, so the cast below holds. SetParent with
            // false keeps local values, and sizeDelta becomes width by height, for example 4 by 6
            // for the fly spawn rect.
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            foreach (var type in components) go.AddComponent(type);
            var rect = (RectTransform)go.transform;
            rect.sizeDelta = new Vector2(width, height);
            return rect;
        }

        /// <summary>
        /// Tagged Fly, with a circle collider. The name is stored on the component, so FlyGolden,
        /// for example, carries FlyName.Big.
        /// </summary>
        private static GameObject Fly<T>(GameObject prefabs, FlyName name) where T : FlyAbstract
        {
            var fly = GamePrefab(prefabs, typeof(T).Name, "Fly", typeof(CircleCollider2D), typeof(T));
            fly.GetComponent<T>().FlyName = name;
            return fly;
        }

        private static BuubleGame Bubble<T>(GameObject prefabs, BuubleName name, GameObject die, GameObject create, GameObject particles) where T : BubbleComponentAbstract
        {
            var bubble = GamePrefab(prefabs, typeof(T).Name, "Bubble", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator),
                typeof(BubbleSpriteAnimationManagerComponent), typeof(T)).GetComponent<T>();
            // Die and freeze-die particles share one template. The create particles go on the
            // BuubleGame entry, not on the bubble.
            bubble.DieParticlePrefab = bubble.DieInFreezeParticlesPrefab = die;
            bubble.ParticleContainer = particles;
            return new BuubleGame { BuubleName = name, BubblePrefab = bubble.gameObject, CreateParticles = create };
        }

        private static GameObject BonusBubble<T>(GameObject prefabs, GameObject die, BonusManagerComponent bonuses, RectTransform area) where T : BonusBubbleBase
        {
            var bubble = GamePrefab(prefabs, typeof(T).Name, null, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator),
                typeof(BubbleSpriteAnimationManagerComponent), typeof(T)).GetComponent<T>();
            // A gravity scale of -0.1 reverses gravity at a tenth of its strength, so bonus
            // bubbles drift slowly upward.
            bubble.GetComponent<Rigidbody2D>().gravityScale = -0.1f;
            bubble.DieParticlePrefab = die;
            bubble.ParticleContainer = bonuses.ParticleContainer;
            // Every bonus bubble shares the bonus manager's particle container and patrols the
            // area it is given.
            bubble.PatrolArea = area;
            return bubble.gameObject;
        }
    }
}
