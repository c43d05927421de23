/*
 * Runs the main menu: its buttons and the shared UI callbacks start coroutines that move to
 * another scene (game, shop, lobby, settings and others) or open the social achievements or
 * leaderboard views. Each scene change follows the same order: block input, close the walls, open
 * the next scene in the shared canvases, hide the menu panel, reopen the walls, restore input, and
 * then destroy the menu objects and the Menu scene. Init syncs a server time into _ServerDateTime.
 * OnShow reads that field to choose at most one timed offer dialog. The closures of that dialog
 * save and restore the hardware-back handler around it.
 */
using Syvitix.Assets.Code.Component.Dialogs;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi.Hearts;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Difficulties;
using Syvitix.Assets.Code.Util.Scene;
using Syvitix.VkSocialPluginSharing;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using SharedUiManager = Syvitix.Assets.Code.Component.SharedUi.SharedUiManager;
using Syvitix.Assets.Code.Component.Timered;
using Syvitix.Assets.Code.Util.TimeUtil;
using Syvitix.Assets.Code.Component.MenuScene.Logo;
using Syvitix.Assets.Code.Component.MenuScene.TutorialManagerMenu;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.MenuScene
{
    public class MenuSceneComponent : MonoBehaviour, ISceneManager
    {
        /// <summary>
        /// Stays null until Init gets a synced server time. While it is null, OnShow skips all of
        /// the date-based dialogs.
        /// </summary>
        [HideInInspector]
        public DateTime? _ServerDateTime = null;
        /// <summary>
        /// Set in OnEnable, so it holds the most recently enabled instance. The tutorial component
        /// calls OnShopClick through it.
        /// </summary>
        public static MenuSceneComponent Instance;
        public GameObject PanelMenu;
        public GameObject SceneContent;

        private const string DialogExitTextKey = "DIALOG_EXIT_TEXT";
        private const string DialogExitTitleKey = "DIALOG_EXIT_TITLE";

        /// <summary>
        /// Stops repeated hardware-back presses from stacking a second exit dialog. OnComplete
        /// clears it for any result.
        /// </summary>
        private bool _isExitDialogShow;

        void OnEnable()
        {
            Instance = this;
        }

        public void OnPlayClick()
        {
            StartCoroutine(StartPlayAsync());
        }

        public void OnShopClick()
        {
            StartCoroutine(ShowShopAsync());
        }

        public void OnAchievmentsClick()
        {
            StartCoroutine(OpenAchievmentsAsync());
        }

        /// <summary>
        /// When sharing is not ready, this first initializes it and starts a profile load without
        /// waiting for it. It then posts the stored high score and any unsent achievements before
        /// opening the view. If initialization fails, it stops and nothing opens. When sharing is
        /// already initialized, it opens the view directly and posts nothing.
        /// </summary>
        private IEnumerator OpenAchievmentsAsync()
        {
            if (!SocialSharingUtil.IsInit())
            {
                yield return StartCoroutine(SocialSharingUtil.Init(sharingManager: SocialSharingUtil.GetCurrentSocialSharingManagerInstance()));

                if (SocialSharingUtil.IsInit())
                {
                    StartCoroutine(SocialSharingUtil.LoadUserAllUserCoresProfiles(
                       (list) =>
                       {
                       }
                       ));
                }

                if (!SocialSharingUtil.IsInit())
                {
                    yield break;
                }

                if (SocialSharingUtil.IsInit())
                {
                    yield return StartCoroutine(SocialSharingUtil.PostScore(score: PreferencesUtil.Preferences.HighScore));
                    yield return StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                }
            }


            SocialSharingUtil.OpenAchievments();
        }

        public void OnLeaderBoardClick()
        {
            StartCoroutine(OpenLeaderBoardAsync());
        }

        /// <summary>
        /// Same flow as OpenAchievmentsAsync, but it ends by opening the leaderboard instead.
        /// </summary>
        private IEnumerator OpenLeaderBoardAsync()
        {
            if (!SocialSharingUtil.IsInit())
            {
                yield return StartCoroutine(SocialSharingUtil.Init(sharingManager: SocialSharingUtil.GetCurrentSocialSharingManagerInstance()));

                if (SocialSharingUtil.IsInit())
                {
                    StartCoroutine(SocialSharingUtil.LoadUserAllUserCoresProfiles(
                       (list) =>
                       {
                       }
                       ));
                }

                if (!SocialSharingUtil.IsInit())
                {
                    yield break;
                }

                if (SocialSharingUtil.IsInit())
                {
                    yield return StartCoroutine(SocialSharingUtil.PostScore(score: PreferencesUtil.Preferences.HighScore));
                    yield return StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                }
            }


            SocialSharingUtil.OpenLeaderBoard();
        }

        public void MenuShow()
        {
            PanelMenu.SetActive(true);
        }

        /// <summary>
        /// Clearing the selection and disabling the EventSystem blocks clicks while the transition
        /// runs, so a second button cannot start another navigation. The walls cover the scene
        /// swap, and the extra 0.3 s pause runs after they close.
        /// </summary>
        private IEnumerator ShowShopAsync()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;

            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(0.3f);
            // The next scene is built into the shared main and background canvases, not into the
            // menu's own objects.
            yield return StartCoroutine(SceneLoader.OpenNextScene(
            Scene.HeroChosen,
            MainSceneComponent.MainCanvas,
            MainSceneComponent.BackgroundCanvas
        ));

            // The menu panel is hidden before the walls reopen, so it is never seen over the new
            // scene.
            PanelMenu.SetActive(false);
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            // The menu objects and the Menu scene are destroyed only after the new scene is
            // visible and input is back on.
            DestroyImmediate(PanelMenu);
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Menu);
        }

        public void OnButtonMultiplayerClick()
        {
            StartCoroutine(NavigateToMultiPlayerLobbyAsync());
        }

        private IEnumerator NavigateToMultiPlayerLobbyAsync()
        {
            // Clearing the back handler keeps a hardware-back press during the transition from
            // opening the exit dialog.
            SharedUiManager.Instance.OnHardWareBackClick = null;

            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return StartCoroutine(SceneLoader.OpenNextScene(
                Scene.MultiplayerLobbyScene,
                MainSceneComponent.MainCanvas,
                MainSceneComponent.BackgroundCanvas
            ));

            PanelMenu.SetActive(false);

            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(PanelMenu);
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Menu);
        }

        /// <summary>
        /// Goes to the Game scene with the same order of steps as the lobby navigation, with no
        /// pause after the walls close.
        /// </summary>
        private IEnumerator StartPlayAsync()
        {
            SharedUiManager.Instance.OnHardWareBackClick = null;

            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return StartCoroutine(SceneLoader.OpenNextScene(
                Scene.Game,
                MainSceneComponent.MainCanvas,
                MainSceneComponent.BackgroundCanvas
            ));

            PanelMenu.SetActive(false);
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(PanelMenu);
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Menu);
        }

        /// <summary>
        /// Sets the shared UI to the menu state, then tests three conditions in order and shows at
        /// most one dialog, returning right after it. The first test is the pokeball check together
        /// with a cost check. For example, if the pokeball check is true but the cost is 100 and
        /// TotalScore is 80, the condition fails and the egg-rest check runs next. The cost is read
        /// only when the pokeball check is true, and each later check runs only when the earlier
        /// ones fail.
        /// </summary>
        public void OnShow()
        {
            LogoComponent.Instance.Show();
            SharedUiManager.Instance.HideDoneButton();
            SharedUiManager.Instance.OnSettingsClick = OnSettingsClick;
            SharedUiManager.Instance.OnHardWareBackClick = OnHardWareBackClick;
            ScoreCounterComponent.Instance.ShowMainState();
            HeartsContainerComponent.Instance.Hide();
            SharedUiManager.Instance.ShowSettingsButton();


            // DateTime.MaxValue marks a restore date that was never set. The first time a server
            // time is known, it becomes the starting date.
            if (_ServerDateTime!=null && PreferencesUtil.Preferences.LastStickyBallRestoreDate==DateTime.MaxValue)
            {
                PreferencesUtil.Preferences.LastStickyBallRestoreDate = _ServerDateTime.Value;
            }


            if (_ServerDateTime!=null)
            {
                TimeSpan ts1;

                if (DifficultiesUtil.ChaeckAndSpawnPokeballs(_ServerDateTime.Value,out ts1) && DifficultiesUtil.GetStickyMatCost()<=ScoreCounterComponent.Instance.TotalScore)
                {
                    // Declared before the lambda so the closure captures the variable. It is
                    // assigned only after ShowNewStickyiesOffer returns, and the closure reads it
                    // at click time.
                    DialogBaseComponent newStickyballsDialogComponent = null;

                    // Keeps the handler in place before the dialog (the exit handler set above) so
                    // that dismissing the dialog can put it back.
                    var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;
                    // One closure serves both the Done button and hardware back. It hides the
                    // dialog, restores the settings button and the saved back handler, and leaves
                    // the menu where it is.
                    SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () =>
                    {
                        StartCoroutine(newStickyballsDialogComponent.HideAsync());
                        SharedUiManager.Instance.HideDoneButton();
                        SharedUiManager.Instance.ShowSettingsButton();
                        SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                    };
                    SharedUiManager.Instance.ShowDoneButton();
                    SharedUiManager.Instance.HideSettingsButton();

                    // The dialog's own action hides it and then goes to the StickyMat scene.
                    newStickyballsDialogComponent = OffersManagerComponent.ShowNewStickyiesOffer(
                        (newStickyballsDialog) => StartCoroutine(NavigateFromNewStickyballsDialog(newStickyballsDialog)));

                    return;


                }
                else if (DifficultiesUtil.CheckRestCompleteAndSetEgg(_ServerDateTime.Value))
                {
                    DialogBaseComponent eggLeftDialogBaseComponent=null;

                    var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;
                    SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () =>
                    {
                        StartCoroutine(eggLeftDialogBaseComponent.HideAsync());
                        SharedUiManager.Instance.HideDoneButton();
                        SharedUiManager.Instance.ShowSettingsButton();
                        SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                    };
                    SharedUiManager.Instance.ShowDoneButton();
                    SharedUiManager.Instance.HideSettingsButton();


                    // The callback ignores its argument and hides the captured dialog before going
                    // to StickyHome.
                    eggLeftDialogBaseComponent = OffersManagerComponent.ShowHeroesRestedAndLeftEggDialogComponent(
                        (newStickyballsDialog) =>
                        {

                            StartCoroutine(NavigetFromStickyHome(eggLeftDialogBaseComponent));

                        });

                    return;
                }else if (TimeredComponent.IsEggCompete(_ServerDateTime.Value))
                {
                    // Last branch: the egg is complete. It uses the same save-and-restore of the
                    // back handler and goes to StickyHome, like the rest dialog.
                    DialogBaseComponent eggComleteDialog=null;


                    var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;
                    SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () =>
                    {
                        StartCoroutine(eggComleteDialog.HideAsync());
                        SharedUiManager.Instance.HideDoneButton();
                        SharedUiManager.Instance.ShowSettingsButton();
                        SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                    };
                    SharedUiManager.Instance.ShowDoneButton();
                    SharedUiManager.Instance.HideSettingsButton();

                    eggComleteDialog = OffersManagerComponent.ShowEggCompleteDialogComponent(
                        (newStickyballsDialog) =>
                        {

                            StartCoroutine(NavigetFromStickyHome(eggComleteDialog));

                        });

                    return;
                }
            }

          

        }


        /// <summary>
        /// Waits for the dialog's hide animation to finish before starting the scene change, so the
        /// two don't overlap.
        /// </summary>
        private  IEnumerator NavigetFromStickyHome(DialogBaseComponent dialogBaseComponent)
        {
            yield return StartCoroutine(dialogBaseComponent.HideAsync());

            yield return StartCoroutine(ShowStickyHomeAsync());
        }

        /// <summary>
        /// The usual transition with a 0.3 s pause after the walls close, leading to StickyHome.
        /// </summary>
        private IEnumerator ShowStickyHomeAsync()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());

            yield return new WaitForSeconds(0.3f);

            yield return StartCoroutine(SceneLoader.OpenNextScene(
                Scene.StickyHome,
                MainSceneComponent.MainCanvas,
                MainSceneComponent.BackgroundCanvas
            ));

            PanelMenu.SetActive(false);
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(PanelMenu);
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Menu);
        }


        /// <summary>
        /// Hides the offer dialog first, then runs the StickyMat transition.
        /// </summary>
        private IEnumerator NavigateFromNewStickyballsDialog(DialogBaseComponent newStickyballsDialogComponent)
        {
            yield return StartCoroutine(newStickyballsDialogComponent.HideAsync());

            yield return StartCoroutine(ShowStickyMatAsync());
        }

        private IEnumerator ShowStickyMatAsync()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());

            yield return new WaitForSeconds(0.3f);

            yield return StartCoroutine(SceneLoader.OpenNextScene(
                Scene.StickyMat,
                MainSceneComponent.MainCanvas,
                MainSceneComponent.BackgroundCanvas
            ));

            PanelMenu.SetActive(false);
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(PanelMenu);
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Menu);
        }

        /// <summary>
        /// Shows a native yes/no exit dialog. Yes disables input and quits after the walls close.
        /// No only logs. The guard flag is cleared before the switch, whatever the result.
        /// </summary>
        private void OnHardWareBackClick()
        {
            if (_isExitDialogShow)
            {
                return;
            }

            _isExitDialogShow = true;
            var dialog = new MobileNativeDialog(
                 title: Translations.GetTranslations(DialogExitTitleKey),
                 message: Translations.GetTranslations(DialogExitTextKey)
            );

            dialog.OnComplete += result =>
            {
                _isExitDialogShow = false;

                switch (result)
                {
                    case MNDialogResult.YES:
                        UnityEngine.Debug.Log("Yes button pressed");
                        EventSystem.current.enabled = false;
                        StartCoroutine(ExitAsync());
                        break;
                    case MNDialogResult.NO:
                        UnityEngine.Debug.Log("No button pressed");
                        break;
                }
            };
        }

        /// <summary>
        /// Quitting happens only after the walls finish closing, so the app exits behind closed
        /// walls.
        /// </summary>
        private IEnumerator ExitAsync()
        {
            yield return StartCoroutine(WallManagerComponent.Instance.Close());

            Application.Quit();
        }

        private void OnSettingsClick()
        {
            StartCoroutine(NavigateToSettingsAsync());
        }

        /// <summary>
        /// Set as the shared settings callback in OnShow. It is the same transition as the others,
        /// leading to the Settings scene.
        /// </summary>
        private IEnumerator NavigateToSettingsAsync()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());

            yield return new WaitForSeconds(0.3f);

            yield return StartCoroutine(SceneLoader.OpenNextScene(
                Scene.Settings,
                MainSceneComponent.MainCanvas,
                MainSceneComponent.BackgroundCanvas
            ));

            PanelMenu.SetActive(false);
            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(PanelMenu);
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Menu);
        }

        public void OnHide()
        {
           
        }


        /// <summary>
        /// Waits for the time sync. _ServerDateTime is set only when the sync succeeds; otherwise
        /// it keeps its current value (null at first). OnShow must run after this finishes for the
        /// offer dialogs to be considered.
        /// </summary>
        public IEnumerator Init()
        {
            yield return TimeServerSyncComponet.Sync();

            if (TimeServerSyncComponet.IsSync)
            {
                _ServerDateTime = TimeServerSyncComponet.ServerSyncDateTime;
            }
           
        }
    }
}
