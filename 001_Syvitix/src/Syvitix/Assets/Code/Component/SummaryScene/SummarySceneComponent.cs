/*
 * Runs the post-round summary screen. Init fills the current, best and profit score texts from
 * translation templates, then syncs server time into _ServerDateTime; OnShow then picks at most
 * one follow-up dialog in a fixed priority order, or else calls ChartboostComponent's TryShow.
 * Each dialog branch saves the current back handler, routes hardware back and the Done button to
 * one close lambda, and swaps the Settings button for Done until the dialog closes. A
 * once-a-second tick decides whether the double-reward button is visible. Every exit from the
 * screen runs a coroutine that hides the scene swap behind closing walls and then destroys this
 * scene.
 */
using System;
using System.Collections;
using Syvitix.Assets.Code.Component.Dialogs;
using Syvitix.Assets.Code.Component.GameScene;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.Timered;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.ADS;
using Syvitix.Assets.Code.Util.Difficulties;
using Syvitix.Assets.Code.Util.Scene;
using Syvitix.Assets.Code.Util.TimeUtil;
using Syvitix.VkSocialPluginSharing;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.SummaryScene
{
    using Analytics = Syvitix.Assets.Code.Util.Analytics;
    public class SummarySceneComponent : MonoBehaviour, ISceneManager
    {
        /// <summary>
        /// Server time captured by Init after a successful sync; it stays null if the sync failed,
        /// and OnShow then skips its three time-based branches.
        /// </summary>
        [HideInInspector]
        public DateTime? _ServerDateTime;
        public GameObject SceneContent;
        public Text CurrentScoreText;
        public Text BestScoreText;
        public Text Profit;
        /// <summary>
        /// Hidden in Start and re-evaluated on every second tick, so it never shows before the
        /// first tick has checked the ad conditions.
        /// </summary>
        public GameObject ButtonX2Container;

        /// <summary>
        /// Set in Start and never cleared here, so it keeps pointing at this component after the
        /// scene is destroyed.
        /// </summary>
        public static SummarySceneComponent Instance;
        /// <summary>
        /// Translation keys whose templates are passed to string.Format with the score as argument
        /// {0}.
        /// </summary>
        private const string BestScoreTemplateKey = "SUMMARY_BEST_SCORE_TEMPLATE";
        private const string CurrentScoreTemplateKey = "SUMMARY_CURRENT_SCORE_TEMPLATE";
        private const string ProfitScoreTemplateKey = "SUMMARY_PROFIT_SCORE_TEMPLATE";
        /// <summary>
        /// Used for the membership check, the join request and the fallback page URL in
        /// TryJoinToTheOurGroupAsync.
        /// </summary>
        private string groupId = "100000001";


        private void Start()
        {
            Instance = this;
            // Subscribes to a static ticker event; OnDestroy removes this listener so the ticker
            // does not keep calling a destroyed component.
            TimeTicker.OnSecondsTick.AddListener(OnSecondClick);
            ButtonX2Container.SetActive(false);
        }

        /// <summary>
        /// Runs once per second. The button shows only when three things hold: server time is
        /// synced, DifficultiesUtil allows the x2 ad at that time, and a rewarded ad is ready. Any
        /// other case hides it.
        /// </summary>
        private void OnSecondClick(TimeSpan timeSpan)
        {
            if (TimeServerSyncComponet.IsSync)
            {
                var canShowADS = DifficultiesUtil.CanUseX2VideoADS(TimeServerSyncComponet.ServerSyncDateTime);
                if (canShowADS)
                {
                    ButtonX2Container.SetActive(AdsManager.IsRewardADSReady());
                }
                else
                {
                    ButtonX2Container.SetActive(false);
                }
            }
            else
            {
                ButtonX2Container.SetActive(false);
            }
        }

        public void ButtonX2Click()
        {
            // Hidden before the ad starts so a second tap cannot request a second ad; the next
            // tick may show it again if the conditions still hold.
            ButtonX2Container.gameObject.SetActive(false);
            AdsManager.ShowADS(result =>
            {
                Debug.Log("Ads show with result" + result);
                switch (result)
                {
                    case ADSShownResult.Finished:
                        // A finished ad credits the round's score to the total a second time,
                        // which gives the doubled reward.
                        ScoreCounterComponent.Instance.TotalScore += ScoreCounterComponent.Instance.CurrentScore;
                        ScoreCounterComponent.Instance.ShowFlyCount(ScoreCounterComponent.Instance.CurrentScore);
                        // Stores the server time plus the configured delay as the last x2 ad time,
                        // using the synced time rather than the device clock.
                        PreferencesUtil.Preferences.LastX2ADSTime = TimeServerSyncComponet.ServerSyncDateTime +
                                                                    DifficultiesUtil.GetDelayBefore2xADS();
                        // The profit line is rebuilt as the round score plus the credited amount.
                        // For example, with GameSceneManager.CurrentScore 40 and counter
                        // CurrentScore 40, the template receives 80.
                        Profit.text = string.Format(Translations.GetTranslations(ProfitScoreTemplateKey),
                            GameSceneManager.CurrentScore + ScoreCounterComponent.Instance.CurrentScore);
                        break;
                    case ADSShownResult.Failed:
                    case ADSShownResult.Skipped:
                        break;
                    default:
                        // Any result other than Finished, Failed or Skipped throws inside the
                        // callback, and the final SetActive then does not run.
                        throw new ArgumentOutOfRangeException("result", result, null);
                }

                ButtonX2Container.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Called each time the summary is shown. The first matching condition wins, so reordering
        /// the branches changes which dialog appears. The later conditions are only evaluated when
        /// every earlier one is false.
        /// </summary>
        public void OnShow()
        {
            SharedUiManager.Instance.HideDoneButton();
            SharedUiManager.Instance.ShowSettingsButton();
            SharedUiManager.Instance.OnSettingsClick = OnSettingsClick;
            ScoreCounterComponent.Instance.ShowMainState();
            SharedUiManager.Instance.OnHardWareBackClick = OnHardWareBackClick;

            // Every dialog branch below uses the same pattern: the handler set on the previous
            // line is saved first, so closing the dialog restores it rather than leaving back
            // unset.
            if (DifficultiesUtil.IsNeedShowJoinGroupDialog())
            {

                // Declared before the lambdas and assigned from the Show call's return value. The
                // lambdas capture the variable, not its value, so they see the dialog once the
                // user acts.
                DialogBaseComponent dialogComponent = null;
                var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;
                Action closeDialogAction = () =>
                {
                    StartCoroutine(dialogComponent.HideAsync());
                    SharedUiManager.Instance.HideDoneButton();
                    SharedUiManager.Instance.ShowSettingsButton();
                    SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                };

                // One lambda serves both hardware back and Done. Dismissing this way logs the
                // join-group event with value 0; joining logs 100 in TryJoinToTheOurGroupAsync.
                SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () =>
                {
                    closeDialogAction();
                    Analytics.LogEvent(AnalyticsEvent.ShowJoinOurGroup, 0);
                };

                SharedUiManager.Instance.ShowDoneButton();
                SharedUiManager.Instance.HideSettingsButton();

                // Confirming does not close the dialog directly. closeDialogAction is passed on
                // and only runs once the login has succeeded.
                dialogComponent = OffersManagerComponent.ShowJoinOurVKGroupDialogComponent(
                    newStickyballsDialog =>
                    {
                        StartCoroutine(TryJoinToTheOurGroupAsync(closeDialogAction));
                    });

            }
            else if (DifficultiesUtil.IsNeedShowRateUs())
            {
                // Rate-us dismissal logs value 0. The confirm callback closes the dialog the same
                // way, logs 100 and opens the store page.
                DialogBaseComponent dialogComponent = null;
                var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;

                SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () =>
                {
                    StartCoroutine(dialogComponent.HideAsync());
                    SharedUiManager.Instance.HideDoneButton();
                    SharedUiManager.Instance.ShowSettingsButton();
                    SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                    Analytics.LogEvent(AnalyticsEvent.ShowRateUS, 0);
                };

                SharedUiManager.Instance.ShowDoneButton();
                SharedUiManager.Instance.HideSettingsButton();

                dialogComponent = OffersManagerComponent.ShowRateUsDialogComponent(
                    newStickyballsDialog =>
                    {
                        StartCoroutine(dialogComponent.HideAsync());
                        SharedUiManager.Instance.HideDoneButton();
                        SharedUiManager.Instance.ShowSettingsButton();
                        SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                        Analytics.LogEvent(AnalyticsEvent.ShowRateUS, 100);
                        OpenStoreUrl();
                    });
            }
            else if (_ServerDateTime.HasValue &&
                     DifficultiesUtil.ChaeckAndSpawnPokeballs(_ServerDateTime.Value, out var stickyiesPack) &&
                     DifficultiesUtil.GetStickyMatCost() <= ScoreCounterComponent.Instance.TotalScore)
            {
                // The offer needs a synced time, a successful ChaeckAndSpawnPokeballs check and a
                // total score at least GetStickyMatCost. If the check succeeds but the cost is
                // higher (for example cost 500, total 300), control falls through to the egg
                // checks; stickyiesPack is unused.
                DialogBaseComponent newStickyballsDialogComponent = null;
                var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;

                SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () =>
                {
                    StartCoroutine(newStickyballsDialogComponent.HideAsync());
                    SharedUiManager.Instance.HideDoneButton();
                    SharedUiManager.Instance.ShowSettingsButton();
                    SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                };

                SharedUiManager.Instance.ShowDoneButton();
                SharedUiManager.Instance.HideSettingsButton();

                newStickyballsDialogComponent = OffersManagerComponent.ShowNewStickyiesOffer(
                    newStickyballsDialog =>
                    {
                        // Confirming hides the offer first and then navigates to the StickyMat
                        // scene.
                        StartCoroutine(NavigateFromNewStickyballsDialog(newStickyballsDialog));
                    });
            }
            else if (_ServerDateTime.HasValue &&
                     DifficultiesUtil.CheckRestCompleteAndSetEgg(_ServerDateTime.Value))
            {
                // Reached only when the earlier checks fail and CheckRestCompleteAndSetEgg returns
                // true for the synced time.
                DialogBaseComponent eggLeftDialogBaseComponent = null;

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

                // Confirming waits for the dialog to finish hiding, then navigates to StickyHome.
                eggLeftDialogBaseComponent = OffersManagerComponent.ShowHeroesRestedAndLeftEggDialogComponent(
                    newStickyballsDialog => StartCoroutine(NavigetFromStickyHome(eggLeftDialogBaseComponent)));
            }
            else if (_ServerDateTime.HasValue &&
                     TimeredComponent.IsEggCompete(_ServerDateTime.Value))
            {
                // Last dialog candidate: shown when TimeredComponent reports the egg complete at
                // the synced time.
                DialogBaseComponent eggComleteDialog = null;

                var lastBackButton = SharedUiManager.Instance.OnHardWareBackClick;

                SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () =>
                {
                    StartCoroutine(eggComleteDialog.HideAsync());
                    SharedUiManager.Instance.HideDoneButton();
                    SharedUiManager.Instance.ShowSettingsButton();
                    SharedUiManager.Instance.OnHardWareBackClick = lastBackButton;
                };

                SharedUiManager.Instance.ShowDoneButton();
                SharedUiManager.Instance.HideSettingsButton();

                eggComleteDialog = OffersManagerComponent.ShowEggCompleteDialogComponent(
                    newStickyballsDialog => StartCoroutine(NavigetFromStickyHome(eggComleteDialog)));
            }
            else
            {
                // Fallback when no dialog applies. A true result unlocks the Donut hero, selects
                // it and opens the shop; a false result leaves the summary as it is.
                ChartboostComponent.Instance.TryShow((result) =>
                {
                    if (!result)
                        return;
                    PreferencesUtil.Preferences.AddOpenedHero(HeroName.Donut);
                    PreferencesUtil.Preferences.CurrentHeroName = HeroName.Donut;
                    StartCoroutine(ShowShopAsync());
                });
            }
        }

        /// <summary>
        /// Logs in if needed and gives up silently if still logged out afterwards. In that case the
        /// dialog stays open and no reward is given.
        /// </summary>
        private IEnumerator TryJoinToTheOurGroupAsync(Action closeAction)
        {
            if (!SocialManager.Instance.IsLogined())
            {
                yield return SocialManager.Instance.LoginAsync();
            }

            // Waits one frame end after the login attempt before reading the login state again.
            yield return new WaitForEndOfFrame();

            if (!SocialManager.Instance.IsLogined())
                yield break;

            var isGroupMember = false;
            yield return SocialManager.Instance.IsGroupMember(groupId, result => isGroupMember = result);
            // Starts as the membership result, so an existing member skips the join request and
            // the fallback page.
            var joinResult = isGroupMember;
            if (!isGroupMember)
                yield return SocialManager.Instance.JoinGroupAsync(groupId, result => joinResult = result);

            // If the join request fails, the group page opens externally instead. The code
            // continues and grants the reward either way.
            if (!joinResult)
                Application.OpenURL("http://vk.com/public" + groupId);
            
            // Restores the saved back handler before OnShopClick; ShowShopAsync then clears it to
            // null for the transition.
            closeAction();
            
            Analytics.LogEvent(AnalyticsEvent.ShowJoinOurGroup, 100);
            // The Contains check keeps the Dog hero from being added to the opened list twice.
            if (!PreferencesUtil.Preferences.OpenedHeroes.Contains(HeroName.Dog))
            {
                PreferencesUtil.Preferences.AddOpenedHero(HeroName.Dog);
            }

            // The Dog hero is selected even when it was already opened, and the shop scene then
            // opens.
            PreferencesUtil.Preferences.CurrentHeroName = HeroName.Dog;
            OnShopClick();
        }

        private void OpenStoreUrl()
        {
            var storeUrl = string.Empty;
            storeUrl = "market://details?id=com.telbevel.sticky";
            Application.OpenURL(storeUrl);
        }

        /// <summary>
        /// Hiding runs to completion before navigation starts, so the dialog is gone before the
        /// walls close.
        /// </summary>
        private IEnumerator NavigetFromStickyHome(DialogBaseComponent dialogBaseComponent)
        {
            yield return StartCoroutine(dialogBaseComponent.HideAsync());
            yield return StartCoroutine(ShowStickyHomeAsync());
        }

        private IEnumerator ShowStickyHomeAsync()
        {
            SharedUiManager.Instance.OnHardWareBackClick = null;
            {
                // Each navigation coroutine clears the back handler and turns off input until the
                // walls reopen, so neither back nor a tap can start a second transition. The same steps repeat in every navigation method:
                // close the walls, pause 0.3 s, open the scene, reopen the walls, then destroy
                // this scene. That order keeps the scene swap hidden behind the closed walls.
                EventSystem eventSystem = EventSystem.current;
                eventSystem.SetSelectedGameObject(null);
                eventSystem.enabled = false;

                yield return StartCoroutine(WallManagerComponent.Instance.Close());

                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.StickyHome, MainSceneComponent.MainCanvas,
                    MainSceneComponent.BackgroundCanvas, null));
                yield return StartCoroutine(WallManagerComponent.Instance.Open());

                eventSystem.enabled = true;
            }

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Summary);
        }

        /// <summary>
        /// Same order as NavigetFromStickyHome: hide the offer fully, then run the StickyMat
        /// transition.
        /// </summary>
        private IEnumerator NavigateFromNewStickyballsDialog(DialogBaseComponent newStickyballsDialogComponent)
        {
            yield return StartCoroutine(newStickyballsDialogComponent.HideAsync());

            yield return StartCoroutine(ShowStickyMatAsync());
        }

        private IEnumerator ShowStickyMatAsync()
        {
            SharedUiManager.Instance.OnHardWareBackClick = null;
            {
                EventSystem eventSystem = EventSystem.current;
                eventSystem.SetSelectedGameObject(null);
                eventSystem.enabled = false;

                yield return StartCoroutine(WallManagerComponent.Instance.Close());

                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.StickyMat, MainSceneComponent.MainCanvas,
                    MainSceneComponent.BackgroundCanvas, null));
                yield return StartCoroutine(WallManagerComponent.Instance.Open());

                eventSystem.enabled = true;
            }

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Summary);
        }

        /// <summary>
        /// Default hardware-back handler installed in OnShow; it goes back rather than to a named
        /// scene.
        /// </summary>
        private void OnHardWareBackClick()
        {
            StartCoroutine(NavigateToMainMenuAsync());
        }

        /// <summary>
        /// The settings button opens the Settings scene as the next scene, which goes through the
        /// same wall transition.
        /// </summary>
        private void OnSettingsClick()
        {
            StartCoroutine(NavigateToMenuAsync());
        }

        private IEnumerator NavigateToMenuAsync()
        {
            SharedUiManager.Instance.OnHardWareBackClick = null;
            {
                EventSystem eventSystem = EventSystem.current;
                eventSystem.SetSelectedGameObject(null);
                eventSystem.enabled = false;

                yield return StartCoroutine(WallManagerComponent.Instance.Close());

                yield return new WaitForSeconds(0.3f);

                yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.Settings, MainSceneComponent.MainCanvas,
                    MainSceneComponent.BackgroundCanvas, null));
                yield return StartCoroutine(WallManagerComponent.Instance.Open());

                eventSystem.enabled = true;
            }

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Summary);
        }

        private IEnumerator NavigateToMainMenuAsync()
        {
            SharedUiManager.Instance.OnHardWareBackClick = null;
            {
                EventSystem eventSystem = EventSystem.current;
                eventSystem.SetSelectedGameObject(null);
                eventSystem.enabled = false;

                yield return StartCoroutine(WallManagerComponent.Instance.Close());

                yield return new WaitForSeconds(0.3f);
                // This is the only line that differs from StartPlayAsync's transition. It removes
                // an entry from the navigation stack before OpenBackScene, so keep both paths in
                // mind when changing either.
                SceneLoader.RemoveSceneFromNavigationStack();
                yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas,
                    MainSceneComponent.BackgroundCanvas, null));
                yield return StartCoroutine(WallManagerComponent.Instance.Open());

                eventSystem.enabled = true;
            }

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Summary);
        }

        /// <summary>
        /// Public entry, also called at the end of TryJoinToTheOurGroupAsync to open the hero
        /// selection scene.
        /// </summary>
        public void OnShopClick()
        {
            StartCoroutine(ShowShopAsync());
        }

        private IEnumerator ShowShopAsync()
        {
            SharedUiManager.Instance.OnHardWareBackClick = null;
            {
                EventSystem eventSystem = EventSystem.current;
                eventSystem.SetSelectedGameObject(null);
                eventSystem.enabled = false;

                yield return StartCoroutine(WallManagerComponent.Instance.Close());

                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.HeroChosen, MainSceneComponent.MainCanvas,
                    MainSceneComponent.BackgroundCanvas, null));
                yield return StartCoroutine(WallManagerComponent.Instance.Open());

                eventSystem.enabled = true;
            }

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Summary);
        }


        /// <summary>
        /// Intentionally empty: teardown happens at the end of each navigation coroutine instead.
        /// </summary>
        public void OnHide()
        {
        }

        /// <summary>
        /// Texts are filled before the time sync yields, so the scores appear even when the sync is
        /// slow or fails. Profit starts as the plain round score until a finished x2 ad raises it.
        /// </summary>
        public IEnumerator Init()
        {
            CurrentScoreText.text = string.Format(Translations.GetTranslations(CurrentScoreTemplateKey),
                GameSceneManager.CurrentScore);
            BestScoreText.text = string.Format(Translations.GetTranslations(BestScoreTemplateKey),
                ScoreCounterComponent.Instance.HighScore);
            Profit.text = string.Format(Translations.GetTranslations(ProfitScoreTemplateKey),
                GameSceneManager.CurrentScore);

            // If the sync fails, _ServerDateTime keeps its previous value, which is null on first
            // show.
            yield return TimeServerSyncComponet.Sync();

            if (TimeServerSyncComponet.IsSync)
            {
                _ServerDateTime = TimeServerSyncComponet.ServerSyncDateTime;
            }
        }

        public void AchievmentsClick()
        {
            StartCoroutine(OpenAchievmentsAsync());
        }

        /// <summary>
        /// When sharing is already initialized, this opens achievements at once. Otherwise it
        /// initializes, and on success posts the stored high score and pending achievements before
        /// opening. On failure it stops without opening anything.
        /// </summary>
        private IEnumerator OpenAchievmentsAsync()
        {
            if (!SocialSharingUtil.IsInit())
            {
                yield return
                    StartCoroutine(
                        SocialSharingUtil.Init(SocialSharingUtil.GetCurrentSocialSharingManagerInstance()));
                if (SocialSharingUtil.IsInit())
                {
                    // The profile load runs on a MonoBehaviour taken from the main camera's
                    // object, so it is not tied to this component's lifetime. Its result list is
                    // discarded.
                    Camera.main.gameObject.GetComponent<MonoBehaviour>()
                        .StartCoroutine(SocialSharingUtil.LoadUserAllUserCoresProfiles(list => { }));
                }

                if (!SocialSharingUtil.IsInit())
                    yield break;

                if (SocialSharingUtil.IsInit())
                {
                    yield return StartCoroutine(
                        SocialSharingUtil.PostScore(PreferencesUtil.Preferences.HighScore));
                    yield return StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                }
            }

            SocialSharingUtil.OpenAchievments();
        }

        public void LeaderBoardClick()
        {
            StartCoroutine(OpenLeaderBoardAsync());
        }

        /// <summary>
        /// Same sequence as OpenAchievmentsAsync, ending by opening the leaderboard instead.
        /// </summary>
        private IEnumerator OpenLeaderBoardAsync()
        {
            if (!SocialSharingUtil.IsInit())
            {
                yield return
                    StartCoroutine(
                        SocialSharingUtil.Init(SocialSharingUtil.GetCurrentSocialSharingManagerInstance()));
                if (SocialSharingUtil.IsInit())
                {
                    Camera.main.gameObject.GetComponent<MonoBehaviour>()
                        .StartCoroutine(SocialSharingUtil.LoadUserAllUserCoresProfiles(list =>
                        {
                        }));
                }

                if (!SocialSharingUtil.IsInit())
                    yield break;

                if (SocialSharingUtil.IsInit())
                {
                    yield return StartCoroutine(
                        SocialSharingUtil.PostScore(PreferencesUtil.Preferences.HighScore));
                    yield return StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                }
            }


            SocialSharingUtil.OpenLeaderBoard();
        }

        public void PlayClick()
        {
            StartCoroutine(StartPlayAsync());
        }

        /// <summary>
        /// Play returns to the previous scene without touching the navigation stack, unlike the
        /// hardware-back path.
        /// </summary>
        private IEnumerator StartPlayAsync()
        {
            SharedUiManager.Instance.OnHardWareBackClick = null;
            {
                EventSystem eventSystem = EventSystem.current;
                eventSystem.SetSelectedGameObject(null);
                eventSystem.enabled = false;

                yield return StartCoroutine(WallManagerComponent.Instance.Close());
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas,
                    MainSceneComponent.BackgroundCanvas, null));
                yield return StartCoroutine(WallManagerComponent.Instance.Open());
                eventSystem.enabled = true;
            }

            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Summary);
        }

        private void OnDestroy()
        {
            // Pairs with the AddListener call in Start.
            TimeTicker.OnSecondsTick.RemoveListener(OnSecondClick);
        }
    }
}
