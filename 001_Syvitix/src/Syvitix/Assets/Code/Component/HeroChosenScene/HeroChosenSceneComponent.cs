/*
 * Drives the hero selection screen. Hero changes arrive through OnHeroChanged, which picks one of
 * five action-button states from saved preferences and store data. Button clicks are routed to
 * selection, in-app purchase, or a move to another scene. Every scene move disables input, closes
 * the wall cover, swaps scenes through SceneLoader, reopens the wall, and then destroys this
 * object and the scene. Offer and connection dialogs swap in their own shared done and
 * hardware-back handlers and put the saved ones back when closed, and a purchase listener
 * registered in Start marks the selected hero chosen when its SKU is bought.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Code.Util.Purchase;
using Assets.Code.Util.Purchase.PurchaseHandler;
using Soomla.Store;
using Syvitix.Assets.Code.Component.Dialogs;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroNamePanel;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroStickyHomeRest;
using Syvitix.Assets.Code.Component.HeroChosenScene.NewActionButon;
using Syvitix.Assets.Code.Component.HeroChosenScene.ScrollList;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Difficulties;
using Syvitix.Assets.Code.Util.Scene;
using Syvitix.Assets.Code.Util.TimeUtil;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreviewContainer;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using UnityEngine;
using UnityEngine.EventSystems;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.HeroChosenScene
{
    public class HeroChosenSceneComponent : MonoBehaviour, ISceneManager, IMarketPurchaseHandler
    {
        /// <summary>
        /// Assigned in Start rather than Awake, so other scripts see null here until this
        /// component's first frame has run.
        /// </summary>
        public static HeroChosenSceneComponent Instance { get; private set; }
        public Canvas CanvasComponent;
        public HeroChoasenActionButtonNewComponent HeroChoasenActionButtonNewComponent;
        public HeroNamePanelComponent HeroNamePanelComponent;
        public AutoScrollHeroChosebList AutoScrollHeroChosebList;

        private void Start()
        {
            Instance = this;
            // Paired with the RemoveListener in OnDestroy, so a destroyed scene stops receiving
            // purchase events.
            PurchaseEventHandler.OnGoodPurchase.AddListener(OnMarketPurchase);
        }

        public void OnHeroPreviewClick()
        {
            // Tapping the preview does whatever the action button's current state does.
            HeroChoasenActionButtonNewComponent.InvokeActiveStateClick();
        }

        public void OnStopHeroScroll()
        {
            // Show sets the text and the animator flag when called; the returned waiter is not run
            // here, so nothing waits for the animation.
            HeroNamePanelComponent.Show(_selectedHeroName.GetTranslatedName());
        }

        /// <summary>
        /// The last hero passed to OnHeroChanged, read by the click and purchase handlers; until
        /// the first change it holds the enum's default value.
        /// </summary>
        private HeroName _selectedHeroName;
        private const string HeroLockTranslationKey = "HERO_LOCK";
        /// <summary>
        /// Each label is looked up once, when the component is constructed, and reused for every
        /// state change after that.
        /// </summary>
        private readonly string _btnChosenText = Translations.GetTranslations("BTN_CHOSEN");
        private readonly string _btnInRestText = Translations.GetTranslations("BTN_IN_REST");
        private readonly string _btnCanCatchText = Translations.GetTranslations("BTN_CATCH");
        private readonly string _btnSelectText = Translations.GetTranslations("BTN_SELECT");

        /// <summary>
        /// Branches are checked in priority order. The current hero wins even if it is resting,
        /// then opened heroes (resting or selectable), then heroes sold in-app, and any other hero
        /// can only be won at the sticky mat. Example: an opened hero that is also in
        /// RestoringHeroNameList shows InRest, not Opened.
        /// </summary>
        public void OnHeroChanged(HeroName heroName)
        {
            // The panel is hidden on every change; OnStopHeroScroll shows it again with the new
            // hero's name.
            HeroNamePanelComponent.Hide();
            _selectedHeroName = heroName;

            if (PreferencesUtil.Preferences.CurrentHeroName == heroName)
            {
                HeroChoasenActionButtonNewComponent.SetActionButtonState(NewActionButtonState.Chosen, _btnChosenText);
            }
            else if (PreferencesUtil.Preferences.OpenedHeroes.Contains(heroName))
            {
                if (PreferencesUtil.Preferences.RestoringHeroNameList.Contains(heroName))
                {
                    HeroChoasenActionButtonNewComponent.SetActionButtonState(NewActionButtonState.InRest, _btnInRestText);
                }
                else
                {
                    HeroChoasenActionButtonNewComponent.SetActionButtonState(NewActionButtonState.Opened, _btnSelectText);
                }
            }
            else if (_selectedHeroName.CanBuyByInApp())
            {
                // Stays null when the store catalogue is not loaded (MarketItems is null) or no
                // item's ProductId matches the hero's SKU.
                MarketItem marketItem = null;
                if (PurchaseEventHandler.MarketItems != null)
                {
                    marketItem = PurchaseEventHandler.MarketItems.FirstOrDefault(s =>
                       s.ProductId == _selectedHeroName.GetInAppSku());
                }

                // Without a store price the button still enters CanBuy, but it shows the lock text
                // instead of a price.
                if (marketItem == null)
                {
                    HeroChoasenActionButtonNewComponent.SetActionButtonState(NewActionButtonState.CanBuy, Translations.GetTranslations(HeroLockTranslationKey));
                }
                else
                {
                    HeroChoasenActionButtonNewComponent.SetActionButtonState(NewActionButtonState.CanBuy, marketItem.MarketPriceAndCurrency);
                }
            }
            else
            {
                HeroChoasenActionButtonNewComponent.SetActionButtonState(NewActionButtonState.CanWinInStickyMat,
                    _btnCanCatchText);
            }
        }

        public void OnHeroMove(float progress)
        {
            // Scroll progress is passed straight to the button, so its animation follows the hero
            // movement.
            HeroChoasenActionButtonNewComponent.AnimationProgress = progress;
        }

        /// <summary>
        /// Installs this scene's handlers on the shared UI; the dialogs below save and restore
        /// whatever is installed at that moment.
        /// </summary>
        public void OnShow()
        {
            SharedUiManager.Instance.ShowDoneButton();
            SharedUiManager.Instance.HideSettingsButton();
            SharedUiManager.Instance.OnDoneMenuClick = OnDoneMenuClick;
            SharedUiManager.Instance.OnHardWareBackClick = OnHardWareBackClick;
        }

        private void OnHardWareBackClick()
        {
            // Hardware back does the same as the done button and returns to the main menu.
            OnDoneMenuClick();
        }

        private IEnumerator ShowMainMenuAsync()
        {
            // Input stays disabled for the whole transition, so no clicks land while the wall
            // covers the screen. The wall closes, 0.3 s pass, the back scene loads, and the wall
            // reopens before this scene tears itself down.
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;

            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas,
                MainSceneComponent.BackgroundCanvas));

            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            // Teardown comes only after the main scene is visible and input is back on.
            DestroyImmediate(gameObject);
            SceneLoader.DestroyScene(Scene.HeroChosen);
        }


        public void OnHide()
        {
        }

        public IEnumerator Init()
        {
            // Only points the canvas at the main camera; yield break lets the caller's coroutine
            // finish in a single step.
            CanvasComponent.worldCamera = Camera.main;
            yield break;
        }

        private void OnDoneMenuClick()
        {
            StartCoroutine(ShowMainMenuAsync());
        }

        public void OnStickyMatClick()
        {
            // There are three outcomes. No sticky balls left shows a wait offer, a score below the
            // mat cost shows a no-flies offer, and anything else navigates. Balls are checked
            // first, so with 0 balls the score is never compared.
            if (PreferencesUtil.Preferences.AvailebleStickyBalls == 0)
            {
                // Saved so that closing the dialog puts back the handlers that were active before
                // it opened.
                var lastDoneAction = SharedUiManager.Instance.OnDoneMenuClick;
                var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;

                var baseDialog = OffersManagerComponent.ShowWaitNewStickyiesOffer((component) =>
                {
                    HideEndedStickyBallsDialog(component, lastDoneAction, lastBackAction);
                });

                // While the dialog is open, done and back both close it, by the same path as the
                // dialog's own callback.
                SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () =>
                {
                    HideEndedStickyBallsDialog(baseDialog, lastDoneAction, lastBackAction);
                };
            }
            else if (ScoreCounterComponent.Instance.TotalScore < DifficultiesUtil.GetStickyMatCost())
            {
                var lastDoneAction = SharedUiManager.Instance.OnDoneMenuClick;
                var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;

                // Declared before the dialog is created so the dialog callback can capture it, and
                // assigned afterwards because its body needs baseDialog. The dialog must not
                // invoke the callback before that assignment.
                Action onOfferDoneClick = null;
                var baseDialog = OffersManagerComponent.ShowhaventFliesOffer(component =>
                {
                    onOfferDoneClick();
                });

                onOfferDoneClick = () =>
                {
                    StartCoroutine(baseDialog.HideAsync());
                    SharedUiManager.Instance.OnDoneMenuClick = lastDoneAction;
                    SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                };

                SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = onOfferDoneClick;
            }
            else
            {
                StartCoroutine(NavigateToStickyMatAsync());
            }
        }

        /// <summary>
        /// Shared close path for the no-balls offer: starts the hide animation and restores both
        /// saved handlers.
        /// </summary>
        private void HideEndedStickyBallsDialog(DialogBaseComponent baseDialog, Action lastDoneAction, Action lastBackButtonAction)
        {
            StartCoroutine(baseDialog.HideAsync());
            SharedUiManager.Instance.OnDoneMenuClick = lastDoneAction;
            SharedUiManager.Instance.OnHardWareBackClick = lastBackButtonAction;
        }

        /// <summary>
        /// Same sequence as ShowMainMenuAsync, but it opens the StickyMat scene forward instead of
        /// going back.
        /// </summary>
        private IEnumerator NavigateToStickyMatAsync()
        {
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;

            yield return StartCoroutine(WallManagerComponent.Instance.Close());
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.StickyMat, MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas));

            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(gameObject);
            SceneLoader.DestroyScene(Scene.HeroChosen);
        }

        public void OnStickyHomeClick()
        {
            // The first offer appears only when fewer than 3 heroes are opened and no rest is
            // under way: the restoring list is empty and the completion time equals
            // DateTime.MaxValue. Example: with 2 opened heroes and none resting, this offer opens
            // whatever the score.
            if (PreferencesUtil.Preferences.OpenedHeroes.Count < 3 &&
                PreferencesUtil.Preferences.RestoringHeroNameList.Count == 0 &&
                PreferencesUtil.Preferences.HeroRestoringCompleteDateTime == DateTime.MaxValue)
            {
                var lastDoneAction = SharedUiManager.Instance.OnDoneMenuClick;
                var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;

                // While the offer is up, the done button is hidden and its handler cleared, so
                // hardware back and the dialog itself are the only ways to close it.
                SharedUiManager.Instance.HideDoneButton();

                Action onOfferDoneClick = null;
                var baseDialog = OffersManagerComponent.ShowhaventStickysToRestOffer(Component => { onOfferDoneClick(); });

                onOfferDoneClick = () =>
                {
                    StartCoroutine(baseDialog.HideAsync());
                    SharedUiManager.Instance.ShowDoneButton();
                    SharedUiManager.Instance.OnDoneMenuClick = lastDoneAction;
                    SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                };

                SharedUiManager.Instance.OnDoneMenuClick = null;
                SharedUiManager.Instance.OnHardWareBackClick = onOfferDoneClick;
            }
            else if (ScoreCounterComponent.Instance.TotalScore < DifficultiesUtil.GetStickyHomeRestCost() &&
                PreferencesUtil.Preferences.RestoringHeroNameList.Count == 0 &&
                PreferencesUtil.Preferences.HeroRestoringCompleteDateTime == DateTime.MaxValue)
            {
                // The second offer applies when there are enough heroes but the score is below the
                // rest cost, again only with no rest under way. If a rest is running, both offer
                // checks fail and navigation goes ahead.
                var lastDoneAction = SharedUiManager.Instance.OnDoneMenuClick;
                var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;

                Action onOfferDoneClick = null;
                SharedUiManager.Instance.HideDoneButton();
                var baseDialog = OffersManagerComponent.ShowhaventFliesToRestOffer(component =>
                {
                    onOfferDoneClick();
                }
                  );

                onOfferDoneClick = () =>
                {
                    StartCoroutine(baseDialog.HideAsync());
                    SharedUiManager.Instance.ShowDoneButton();
                    SharedUiManager.Instance.OnDoneMenuClick = lastDoneAction;
                    SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                };

                SharedUiManager.Instance.OnDoneMenuClick = null;
                SharedUiManager.Instance.OnHardWareBackClick = onOfferDoneClick;
            }
            else
            {
                StartCoroutine(NavigateToStickyHomeAsync());
            }
        }

        private IEnumerator NavigateToStickyHomeAsync()
        {
            // Unlike the other transitions, this one needs server time. It syncs after the wall
            // closes and, if the sync fails, reopens the wall, restores input, shows the
            // connection dialog and stays on this scene.
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;

            yield return StartCoroutine(WallManagerComponent.Instance.Close());

            yield return TimeServerSyncComponet.Sync();

            if (!TimeServerSyncComponet.IsSync)
            {
                yield return StartCoroutine(WallManagerComponent.Instance.Open());
                eventSystem.enabled = true;
                ShowNeedInternetConnection();
                yield break;
            }

            // Rest completion is checked against the synced server time before the StickyHome
            // scene loads.
            DifficultiesUtil.CheckRestCompleteAndSetEgg(TimeServerSyncComponet.ServerSyncDateTime);

            yield return new WaitForSeconds(0.3f);

            yield return StartCoroutine(SceneLoader.OpenNextScene(Scene.StickyHome, MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas));

            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            DestroyImmediate(gameObject);
            SceneLoader.DestroyScene(Scene.HeroChosen);
        }

        private void ShowNeedInternetConnection()
        {
            // The dialog's own callback and the done/back handlers close it the same way: hide it,
            // restore the saved handlers, and show the done button again.
            var lastDoneAction = SharedUiManager.Instance.OnDoneMenuClick;
            var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;

            SharedUiManager.Instance.HideDoneButton();

            var baseDialog = OffersManagerComponent.ShowNeedStableInternetConnectionComponent(component =>
            {
                StartCoroutine(component.HideAsync());
                SharedUiManager.Instance.OnDoneMenuClick = lastDoneAction;
                SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                SharedUiManager.Instance.ShowDoneButton();
            });

            SharedUiManager.Instance.OnHardWareBackClick =
                SharedUiManager.Instance.OnDoneMenuClick = () =>
                {
                    StartCoroutine(baseDialog.HideAsync());
                    SharedUiManager.Instance.OnDoneMenuClick = lastDoneAction;
                    SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
                    SharedUiManager.Instance.ShowDoneButton();
                };
        }

        public void OnBuyByInAppClick()
        {
            // A null MarketItems is treated as no store connection, so the internet dialog is
            // shown instead of starting a purchase.
            if (PurchaseEventHandler.MarketItems != null)
            {
                PurchaseUtil.BuyHero(_selectedHeroName, _selectedHeroName.ToString());
            }
            else
            {
                ShowNeedInternetConnection();
            }
        }

        public void OnChosenHeroClick()
        {
            // The button of the hero who is already chosen just leaves the screen.
            OnDoneMenuClick();
        }

        public void OnSelectClick()
        {
            // The selection is stored before leaving, because leaving destroys this scene.
            PreferencesUtil.Preferences.CurrentHeroName = _selectedHeroName;
            OnDoneMenuClick();
        }

        public void OnMarketPurchase(GoodPurchase purchase)
        {
            // Stays null when no SKU matches, so a purchase of an unknown item refreshes nothing.
            HeroName? heroName = null;
            // Maps the purchased item ID back to a hero by comparing it with each hero's in-app
            // SKU, stopping at the first match.
            foreach (var hero in HeroNameExtensions.GetHeroNameList())
            {
                if (hero.GetInAppSku() == purchase.pvi.ItemId)
                {
                    heroName = hero;
                    break;
                }
            }

            // Lifted comparison: a null heroName never equals the selected hero, and a purchase of
            // a hero other than the one on screen changes nothing here.
            if (heroName == _selectedHeroName)
            {
                // Shows the shadow on both the top and main previews, sets the button to Chosen
                // and makes the bought hero current without leaving the screen.
                StartCoroutine(AutoScrollHeroChosebList.GetTopChosenPreviewConmponent().SetShadowVisibleAsync(true));
                StartCoroutine(
                   AutoScrollHeroChosebList.GetMainChosenPreviewConmponent().SetShadowVisibleAsync(true));

                HeroChoasenActionButtonNewComponent.SetActionButtonState(NewActionButtonState.Chosen, _btnChosenText);

                PreferencesUtil.Preferences.CurrentHeroName = _selectedHeroName;
            }
        }

        private void OnDestroy()
        {
            PurchaseEventHandler.OnGoodPurchase.RemoveListener(OnMarketPurchase);
        }
    }
}
