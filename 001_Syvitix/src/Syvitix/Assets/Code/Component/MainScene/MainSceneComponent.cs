/*
 * Runs the first scene's startup as a coroutine. It loads translations, shows the loading fly,
 * loads preferences, hero data, purchases and sounds, and starts social sharing. Then it opens
 * either the menu or the login scene while a progress slider tracks the load. Its two canvases are
 * published as statics, which later scene loads use as targets. At the end it hides its panel,
 * removes the fly and opens the walls.
 */
using System.Collections;
using Syvitix.Assets.Code.Component.MainScene.LoadingFly;
using Syvitix.Assets.Code.Component.MenuScene.Logo;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.Assets.Code.Util.Scene;
using Syvitix.VkSocialPluginSharing;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.MainScene
{
    // ReSharper disable once InconsistentNaming
    public class MainSceneComponent : MonoBehaviour, ISceneManager
    {
        public Slider ProgresSlider;
        public Canvas MainCanvasActive;
        public Canvas BackgroundCanvasActive;
        public GameObject PanelContent;
        public static Canvas MainCanvas;
        public static Canvas BackgroundCanvas;

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            // The canvases are copied into the statics before the coroutine starts, because
            // LoadMenuAsync and other scenes read them from there.
            MainCanvas = MainCanvasActive;
            BackgroundCanvas = BackgroundCanvasActive;
            StartCoroutine(LoadMenuAsync());
       
           
      
        }

        IEnumerator LoadMenuAsync()
        {
            // Translations load first because the fly caption is looked up through them. Each
            // end-of-frame wait gives the frame a chance to finish before the next step.
            Translations.Load();
            yield return new WaitForEndOfFrame();
            LoadingFlyComponent.AddFly();
            yield return new WaitForEndOfFrame();
            Preferences.Load();
            HeroNameExtensions.Load();



            global::Assets.Code.Util.Purchase.PurchaseUtil.InitUtil();
            yield return StartCoroutine(SoundManager.SoundThemeExtensions.LoadAudioClipListAsync());
            yield return StartCoroutine(VkSocialPluginSharing.SocialSharingUtil.Init(SocialSharingUtil.GetCurrentSocialSharingManagerInstance()));

            // This profile load runs on the main camera's first MonoBehaviour and is not awaited,
            // and its result is thrown away.
            if (SocialSharingUtil.IsInit())
                Camera.main.gameObject.GetComponent<MonoBehaviour>().StartCoroutine(
                        SocialSharingUtil.LoadUserAllUserCoresProfiles(
                            list =>
                            { }));

            if (SocialSharingUtil.IsInit())
            {

                // The saved high score and the unsent achievements are posted only when sharing
                // has initialised, and each post finishes before the next scene opens.
                yield return StartCoroutine(SocialSharingUtil.PostScore(Preferences.HighScore));
                yield return StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
            }

            // A logged-in user goes to the menu, and anyone else gets the VK login scene.
            Scene nextScene = SocialManager.Instance.IsLogined() ? Scene.Menu : Scene.VkLoginScene;

            yield return SceneLoader.OpenNextScene(nextScene, MainCanvas, BackgroundCanvas, ProgressChange);
            if (nextScene == Scene.Menu)
            {
                // The score counter and the logo are shown only for the menu, after it has loaded.
                ScoreCounterComponent.Instance.Show();
                LogoComponent.Instance.Show();
            }


            // The panel and the fly are removed only once the next scene is open, and the walls
            // open last.
            PanelContent.SetActive(false);
            LoadingFlyComponent.DestroyLoadingFly();
            yield return StartCoroutine(MainScene.WallManagerComponent.Instance.Open());
        }

        void OnEnable()
        {
        }

        void ProgressChange(float f)
        {
            ProgresSlider.value = f;
        }

        public void OnShow()
        {
        }

        public void OnHide()
        {
        }

        public IEnumerator Init()
        {
            yield break;
        }
    }
}
