// The host's stand-in for the project's scene files: which components each scene holds. A scene is built under one root
// object, kept inactive while its references are filled (as Unity deserialises a scene), then activated (Awake, OnEnable).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Util.ADS;
using Assets.Code.Util.Purchase;
using Syvitix;
using Syvitix.Assets.Code.Component;
using Syvitix.Assets.Code.Component.Dialogs;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.MainScene.CameraEffectManager;
using Syvitix.Assets.Code.Component.MainScene.LoadingFly;
using Syvitix.Assets.Code.Component.MainScene.MainSceneEffectManager;
using Syvitix.Assets.Code.Component.MenuScene.Logo;
using Syvitix.Assets.Code.Component.MusicManager;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.CameraTutorialShared;
using Syvitix.Assets.Code.Component.SharedUi.CameraTutrial;
using Syvitix.Assets.Code.Component.SharedUi.Hearts;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.SoundManager;
using Syvitix.Assets.Code.Component.Promo;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.ADS;
using Syvitix.Assets.Code.Util.Scene;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Scene = Syvitix.Assets.Code.Util.Scene.Scene;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// This is the name of the scene registered at build index 0. Register skips any enum value
        /// whose SceneName equals it, because it has its own builder.
        /// </summary>
        public const string MainScene = "MainScene";

        /// <summary>What each scene holds besides its manager (the type in its SceneAttr): adds its objects under the scene's root.</summary>
        private static readonly Dictionary<Scene, Action<GameObject>> Content = new Dictionary<Scene, Action<GameObject>>();

        // Each group of scenes declares its content in a file of its own.
        static partial void AddMenuAndSettingsContent();
        static partial void AddGameAndSummaryContent();
        static partial void AddHeroScenesContent();
        static partial void AddSocialContent();

        /// <summary>Registers MainScene (build index 0) and a builder for every value of the Scene enum.</summary>
        public static void Register()
        {
            // Clearing first means each entry comes only from this run of the content methods that
            // follow.
            Content.Clear();
            AddMenuAndSettingsContent();
            AddGameAndSummaryContent();
            AddHeroScenesContent();
            // Social content must be added last: its Append wraps the Settings and Menu entries
            // set by the menu file, and any later direct assignment would drop them.
            AddSocialContent();
            SceneManager.Register(MainScene, BuildMainScene);
            foreach (Scene scene in Enum.GetValues(typeof(Scene)))
            {
                var s = scene;
                var attr = s.GetSceneAttr();
                // This skip keeps MainScene from being registered a second time with the generic
                // builder.
                if (attr.SceneName == MainScene) continue;
                Action<GameObject> content;
                // TryGetValue leaves content null for a scene with no entry. Build then adds only
                // the scene's manager.
                Content.TryGetValue(s, out content);
                // The builder runs on every load of the scene, so each load creates a fresh root
                // with the manager type on its own child.
                SceneManager.Register(attr.SceneName, () => Build(attr.SceneName, new[] { attr.SceneManagerType }, content));
            }
        }

        private static void BuildMainScene()
        {
            // MainScene has no manager type, which is why null is passed. All of its objects are
            // added in the fill lambda instead.
            var root = Build(MainScene, null, root2 =>
            {
                var camera = Add(root2, "Main Camera", typeof(Camera), typeof(Animator), typeof(MainCameraComponent));
                // The "MainCamera" tag is what lets Unity's Camera.main find this camera.
                camera.tag = "MainCamera";
                Add(root2, "EventSystem", typeof(EventSystem), typeof(EventSystemConfigurator));
                Add(root2, "MainScene", typeof(MainSceneComponent));
                Add(root2, "Walls", typeof(Animator), typeof(WallManagerComponent));
                Add(root2, "SharedUi", typeof(SharedUiManager));
                Add(root2, "ScoreCounter", typeof(Animator), typeof(ScoreCounterComponent));
                Add(root2, "Logo", typeof(Animator), typeof(LogoComponent));
                Add(root2, "Hearts", typeof(HeartsContainerComponent));
                Add(root2, "LoadingFly", typeof(LoadingFlyComponent));
                Add(root2, "SocialManager", typeof(SocialManager));
                Add(root2, "TimeServerSync", typeof(TimeServerSyncComponet));
                Add(root2, "Notifications", typeof(NotificationManager));
                Add(root2, "DialogConfirmManager", typeof(DialogConfirmManager));
                var offers = Add(root2, "Offers", typeof(OffersManagerComponent)).GetComponent<OffersManagerComponent>();
                // Each offer dialog is an object of its own, named after its field, hidden until shown.
                foreach (var field in typeof(OffersManagerComponent).GetFields().Where(f => f.FieldType == typeof(DialogBaseComponent)))
                {
                    var dialog = Add(offers.gameObject, field.Name, typeof(DialogBaseComponent));
                    // Each dialog starts inactive and is shown later, while the field named after
                    // it keeps a reference to its component.
                    dialog.SetActive(false);
                    field.SetValue(offers, dialog.GetComponent<DialogBaseComponent>());
                }
                Add(root2, "CameraEffects", typeof(CameraEffectManagerComponent));
                Add(root2, "MainSceneEffects", typeof(MainSceneEffectManagerComponent));
                Add(root2, "CameraTutorialShared", typeof(Animator), typeof(CameraTutorialSharedComponent));
                Add(root2, "CameraTutorial", typeof(Animator), typeof(CameraTutorialComponent));
                Add(root2, "Analytics", typeof(GoogleAnalyticsV4), typeof(Syvitix.Assets.Code.Util.Analytics));
                Add(root2, "Chartboost", typeof(ChartboostComponent));
                var ads = Add(root2, "Ads", typeof(AdsManager));
                Add(ads, "UnityAds", typeof(UnityADSComponent));
                Add(ads, "Vungle", typeof(VungleADSComponent));
                Add(root2, "Music", typeof(AudioSource), typeof(Music));
                Add(root2, "Sound", typeof(AudioSource), typeof(Sound));
                Add(root2, "Promo", typeof(PromoComponent));
                Add(root2, "Purchase", typeof(PurchaseUtil));
                Add(root2, "CoroutineStarter", typeof(CoroutineStarter));
                Add(root2, "TimeTicker", typeof(TimeTicker));
                // Placeholders.Fill runs here before the round UI is added, and Build runs it
                // again over the whole root after this lambda returns.
                Placeholders.Fill(root2);
                AddRoundUiToMainScene(root2);
            });
        }

        /// <summary>Adds a child object holding the given components.</summary>
        public static GameObject Add(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            // Components are added in the given order. A type listed twice is added twice, as the
            // grabber's two hinge joints show.
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        /// <summary>Builds a scene: its root, the components (each on its own object), filled references, then activation.</summary>
        public static GameObject Build(string name, Type[] components, Action<GameObject> fill = null)
        {
            var root = new GameObject(name);
            // The root is deactivated before any children are added, so no Awake or OnEnable runs
            // while references are still being filled.
            root.SetActive(false);
            // Each manager type gets a child of its own, named after the type's Name.
            if (components != null) foreach (var type in components) Add(root, type.Name, type);
            if (fill != null) fill(root);
            Placeholders.Fill(root);
            // Activation comes last and runs Awake and OnEnable on every active object under the
            // root. Objects kept inactive, such as the template holders, stay dormant.
            root.SetActive(true);
            return root;
        }
    }
}
