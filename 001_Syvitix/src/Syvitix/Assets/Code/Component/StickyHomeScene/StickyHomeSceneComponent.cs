/*
 * Drives the screen where two heroes are sent to rest, after which an egg appears and hatches into
 * a hero. Saved preferences decide the screen's state: RestoringHeroNameList drives the rest
 * phase, EggParentsHeroesList the egg phase, and both empty shows the selection menu. Every state
 * change ends by calling the Update* methods, which rebuild the force button, egg, timer and
 * up/down widgets from those preferences. Times come from the synced server clock. A per-second
 * tick moves the screen from rest to egg and from a completed egg to hatching. Dialogs take over
 * the shared Done button while shown and restore the previous handler when closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Component.Dialogs;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.StickyHomeScene.ClockFlyingDigit;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickyEgg;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickyHomeBacgroundSpawnArea;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickySelectMenu;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickyTimerLeft;
using Syvitix.Assets.Code.Component.StickyHomeScene.Uped;
using Syvitix.Assets.Code.Component.Timered;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.ADS;
using Syvitix.Assets.Code.Util.Difficulties;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.Assets.Code.Util.Scene;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using UnityEngine.UI;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.StickyHomeScene
{
    public class StickyHomeSceneComponent : MonoBehaviour, ISceneManager
    {
        public AutoScrollListEndedComponent AutoScrollListEndedComponentFirst;
        public AutoScrollListEndedComponent AutoScrollListEndedComponentSecond;
        public Button DialogSelectStickyButton;

        public StickySelectMenuComponent StickySelectMenuComponent;
        public StickyTimerLeftComponent TimerLeftComponent;
        public StickyHomeBacgroundSpawnAreaComponent StickyHomeBacgroundSpawnAreaComponent;

        public Button ForceRestButton;

        public StickyEggComponent StickyEggComponent;

        public GameObject StickyEggContainer;

        public ClokcFlyingDigitComponent ClokcFlyingDigitComponent;

        public List<UpedComponent> UpedComponentList;
        public StyckyEggBrokedParticlesComponent StyckyEggBrokedParticlesComponent;

        /// <summary>
        /// Set in Start when the egg was already complete on entry; it stays true until the hatched
        /// hero has been spawned, and it stops the second tick from hatching a second time while
        /// that runs.
        /// </summary>
        private bool _needShowNewHero;

        private void Start()
        {
            // Compares against the server sync time so the egg state does not depend on the device
            // clock.
            _needShowNewHero = TimeredComponent.IsEggCompete(TimeServerSyncComponet.ServerSyncDateTime);
            TimeTicker.OnSecondsTick.AddListener(OnOneSecondTick);
        }

        public void OnShow()
        {
            SharedUiManager.Instance.ShowDoneButton();
            SharedUiManager.Instance.HideSettingsButton();

            SharedUiManager.Instance.OnDoneMenuClick = OnDoneMenuClick;
            SharedUiManager.Instance.OnHardWareBackClick= OnHardWareBackClick;

            if (_needShowNewHero)
            {
                // The delay lets the screen finish appearing before the egg breaks.
                StartCoroutine(ShowNewHeroWithDelay());
            }
        }

        private IEnumerator ShowNewHeroWithDelay()
        {
            yield return new WaitForSeconds(0.8f);
            PlaceStickyAfterEgg();
        }

        /// <summary>
        /// Unity passes true when the application gains focus; returning to the app triggers a
        /// resync.
        /// </summary>
        private void OnApplicationFocus(bool pauseStatus)
        {
            if (pauseStatus)
            {
                StartCoroutine(StartSyncAsync());
                // This runs at once, before the started sync has completed, so it uses the last
                // known server time.
                UpdateForceButtonState();
            }
        }

        private IEnumerator StartSyncAsync()
        {
            // No resync while the selection menu is open, since no timer is shown then.
            if(StickySelectMenuComponent.IsShow)
                yield break;
           
            yield return new WaitForEndOfFrame();

            yield return TimeServerSyncComponet.Sync();

            if (!TimeServerSyncComponet.IsSync)
            {
                ShowNeedInternetConnection();    
            }

            // Runs even when the sync fails, and then sets the timer inactive.
            UpdateTimeState();
        }

        private void OnHardWareBackClick()
        {
            OnDoneMenuClick();
        }

        private void OnDoneMenuClick()
        {
            StartCoroutine(NavigateBackAsync());
        }

        private IEnumerator NavigateBackAsync()
        {
            var eventSystem = UnityEngine.EventSystems.EventSystem.current;

            // Input is cleared and disabled for the whole transition so no click lands on a
            // half-closed scene.
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;

            yield return StartCoroutine(WallManagerComponent.Instance.Close());

            yield return new WaitForSeconds(0.3f);

            yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas, null));

            yield return StartCoroutine(WallManagerComponent.Instance.Open());

            eventSystem.enabled = true;

            // The component object is destroyed before the scene is unloaded, and only after input
            // has been re-enabled.
            DestroyImmediate(gameObject);
            SceneLoader.DestroyScene(Scene.StickyHome);
        }

        public void OnHide()
        {
        }

        public IEnumerator Init()
        {
            // Both lists empty means nothing is resting and no egg exists, so the player must
            // first pick two heroes.
            if (!PreferencesUtil.Preferences.RestoringHeroNameList.Any() && !PreferencesUtil.Preferences.EggParentsHeroesList.Any())
            {
                StickySelectMenuComponent.Show();
            }
            else
            {
                UpdateStickyEggState();
                UpdateForceButtonState();
                UpdateTimeState();
                UpdateUpedComponents();

                if (PreferencesUtil.Preferences.RestoringHeroNameList.Any())
                {
                    InitStickiesInBackground();
                }
            }

            // Init is synchronous; the iterator completes on its first step.
            yield break;
        }

        private void InitStickiesInBackground()
        {
            StickyHomeBacgroundSpawnAreaComponent.Init(PreferencesUtil.Preferences.RestoringHeroNameList);
        }

        public void OnSelectedPreviewHeroChange(HeroName heroName)
        {
            ResetOkButtonState();
        }

        private void ResetOkButtonState()
        {
            // Mirrors the checks in OnOkTryClick: both picks must be opened heroes and must
            // differ, otherwise the button is disabled.
            var leftSelectedHero = AutoScrollListEndedComponentFirst.GetSelectedHeroName();
            var rightSelectedHero = AutoScrollListEndedComponentSecond.GetSelectedHeroName();

            if (!PreferencesUtil.Preferences.OpenedHeroes.Contains(leftSelectedHero) || !PreferencesUtil.Preferences.OpenedHeroes.Contains(rightSelectedHero) || leftSelectedHero == rightSelectedHero)
            {
                DialogSelectStickyButton.interactable = false;
                return;
            }

            DialogSelectStickyButton.interactable = true;
        }

        /// <summary>
        /// Remembered between the click and the async placement, which runs after a server sync.
        /// </summary>
        private HeroName firstHero;
        private HeroName secondHero;

        private Coroutine _tryPlaceStikyesCoroutine ;

        public void OnOkTryClick()
        {   
            firstHero = AutoScrollListEndedComponentFirst.GetSelectedHeroName();
            secondHero = AutoScrollListEndedComponentSecond.GetSelectedHeroName();

            if (!PreferencesUtil.Preferences.OpenedHeroes.Contains(firstHero) || !PreferencesUtil.Preferences.OpenedHeroes.Contains(secondHero))
            {
                // The current Done handler is saved and cleared while the dialog is open, and the
                // dialog's close callback restores both the handler and the button.
                var lastActionOnDone = SharedUiManager.Instance.OnDoneMenuClick;
                SharedUiManager.Instance.HideDoneButton();


                var dialogBaseComponent = OffersManagerComponent.ShowNeedOpenHeroToRestComponent(component =>
                {
                    StartCoroutine(component.HideAsync());
                    SharedUiManager.Instance.ShowDoneButton();
                    SharedUiManager.Instance.OnDoneMenuClick = lastActionOnDone;
                });

                SharedUiManager.Instance.OnDoneMenuClick = null;

                return;
            }

            if (firstHero == secondHero)
            {
                var lastActionOnDone = SharedUiManager.Instance.OnDoneMenuClick;
                SharedUiManager.Instance.HideDoneButton();


                var dialogBaseComponent = OffersManagerComponent.ShowNeedNotDublicatedToRestComponent(component =>
                {
                    StartCoroutine(component.HideAsync());
                    SharedUiManager.Instance.ShowDoneButton();
                    SharedUiManager.Instance.OnDoneMenuClick = lastActionOnDone;
                });

                SharedUiManager.Instance.OnDoneMenuClick = null;
                return;
            }



            // Only one placement runs at a time; a repeated click restarts it.
            if (_tryPlaceStikyesCoroutine != null)
            {
                StopCoroutine(_tryPlaceStikyesCoroutine);
            }

            _tryPlaceStikyesCoroutine = StartCoroutine(TryPlaceStickyesAsync());
        }

        private IEnumerator TryPlaceStickyesAsync()
        {
            // Rest only starts on a fresh server sync, so cost and end time are never based on
            // stale time.
            yield return TimeServerSyncComponet.Sync();

            if (TimeServerSyncComponet.IsSync)
            {
                ScoreCounterComponent.Instance.TotalScore -= DifficultiesUtil.GetStickyHomeRestCost();

                PreferencesUtil.Preferences.HeroRestoringCompleteDateTime = TimeServerSyncComponet.ServerSyncDateTime + DifficultiesUtil.GetRestTimeSpan();

                // A new rest resets the ad-based speed-up counters, so earlier ad uses do not
                // count toward it.
                PreferencesUtil.Preferences.LastRestoringAdsForceDateTime = DateTime.MinValue;
                PreferencesUtil.Preferences.RestoringADSForceCount = 0;

                PreferencesUtil.Preferences.AddRestoringHeroe(firstHero);
                PreferencesUtil.Preferences.AddRestoringHeroe(secondHero);

                // The background is rebuilt only after both heroes are added, so it shows the new
                // pair.
                StickyHomeBacgroundSpawnAreaComponent.Init(PreferencesUtil.Preferences.RestoringHeroNameList);
                StickySelectMenuComponent.Hide();

                // Must run after AddRestoringHeroe, because it excludes restoring heroes when it
                // picks a replacement.
                SwitcCurrentHeroIfitNeeded();
                UpdateForceButtonState();
                UpdateStickyEggState();
                UpdateTimeState();
                UpdateUpedComponents();

            }
            else
            {
                ShowNeedInternetConnection();
            }
        }

        private void SwitcCurrentHeroIfitNeeded()
        {
            // If the active hero is one of the two now resting, it is replaced by the first opened
            // hero that is not resting; if every opened hero is resting, First throws.
            if (firstHero == PreferencesUtil.Preferences.CurrentHeroName ||
                secondHero == PreferencesUtil.Preferences.CurrentHeroName)
            {
                var bestAvaileb =
                    PreferencesUtil.Preferences.OpenedHeroes.First(heroName =>
                        !PreferencesUtil.Preferences.RestoringHeroNameList.Contains(heroName));

                PreferencesUtil.Preferences.CurrentHeroName = bestAvaileb;
            }
        }

        public void UpdateForceButtonState()
        {
            
            // Nothing resting and no egg: there is nothing to speed up.
            if (!PreferencesUtil.Preferences.EggParentsHeroesList.Any() && !PreferencesUtil.Preferences.RestoringHeroNameList.Any())
            {
                ForceRestButton.interactable = false;
                return;
            }

            var canADSForcedRest = DifficultiesUtil.CanForceRestoringByADS(TimeServerSyncComponet.ServerSyncDateTime);

            // A completed egg cannot be sped up further.
            if (PreferencesUtil.Preferences.EggParentsHeroesList.Any() && TimeredComponent.IsEggCompete(TimeServerSyncComponet.ServerSyncDateTime))
            {
                ForceRestButton.interactable = false;
            }
            else
            {
                // Enabled only when a rewarded ad is ready and the difficulty rules still allow an
                // ad speed-up at the current server time.
                ForceRestButton.interactable = (!AdsManager.IsRewardADSReady() ? false : canADSForcedRest);
            }
        }

        public void OnForceButtonClick()
        {
            SharedUiManager.Instance.HideDoneButton();
          

            AdsManager.ShowADS(result =>
            {
                SharedUiManager.Instance.ShowDoneButton();

                // Only a fully watched ad counts; any other result just refreshes the UI.
                if (result == ADSShownResult.Finished)
                {
                    PreferencesUtil.Preferences.LastRestoringAdsForceDateTime = TimeServerSyncComponet.ServerSyncDateTime;
                    PreferencesUtil.Preferences.RestoringADSForceCount++;

                    if (PreferencesUtil.Preferences.RestoringHeroNameList.Any())
                    {
                        // If both lists are non-empty, both timers are shortened by the same
                        // amount.
                        PreferencesUtil.Preferences.HeroRestoringCompleteDateTime -= DifficultiesUtil.ForceRestoringTimeForOneAds();
                    }

                    if (PreferencesUtil.Preferences.EggParentsHeroesList.Any())
                    {
                        PreferencesUtil.Preferences.EggCompleteDateTime -= DifficultiesUtil.ForceRestoringTimeForOneAds();
                    }
                }

                UpdateForceButtonState();
                UpdateTimeState();
            });
        }

        private void ShowNeedInternetConnection()
        {
            var lastActionOnDone = SharedUiManager.Instance.OnDoneMenuClick;
            SharedUiManager.Instance.HideDoneButton();

            // The dialog's own callback and the Done button both close it and restore the saved
            // Done handler, so either way of closing leaves the button as it was.
            var baseDialog = OffersManagerComponent.ShowNeedStableInternetConnectionComponent(component =>
            {
                StartCoroutine(component.HideAsync());
                SharedUiManager.Instance.OnDoneMenuClick = lastActionOnDone;
                SharedUiManager.Instance.ShowDoneButton();
            });

            SharedUiManager.Instance.OnDoneMenuClick = () =>
            {
                StartCoroutine(baseDialog.HideAsync());
                SharedUiManager.Instance.OnDoneMenuClick = lastActionOnDone;
                SharedUiManager.Instance.ShowDoneButton();
            };
        }


        private DateTime _lastEggCLickedDateTime = DateTime.MinValue;

        public void OnEggClick()
        {
            // Clicks closer together than the minimum delay are ignored. This check uses the local
            // clock, since it only measures time between taps.
            if (DateTime.Now.Ticks- _lastEggCLickedDateTime.Ticks <= DifficultiesUtil.EggClickedMinDelay().Ticks)
                return;

            _lastEggCLickedDateTime = DateTime.Now;
            PreferencesUtil.Preferences.EggCompleteDateTime -= DifficultiesUtil.EggTimeForcePerOnCLickClicked();

            // Shows the seconds taken off as a negative floating number.
            ClokcFlyingDigitComponent.SetFlyText(-(int)DifficultiesUtil.EggTimeForcePerOnCLickClicked().TotalSeconds);

            UpdateTimeState();
        }

        private void UpdateStickyEggState()
        {
            if (!PreferencesUtil.Preferences.EggParentsHeroesList.Any())
            {
                StickyEggContainer.gameObject.SetActive(false);
                return;
            }

            StickyEggContainer.gameObject.SetActive(true);
            // The first and last parents color the two halves; with a single parent both halves
            // share its color.
            var leftHero = PreferencesUtil.Preferences.EggParentsHeroesList.FirstOrDefault();
            var rightHero = PreferencesUtil.Preferences.EggParentsHeroesList.LastOrDefault();

            StickyEggComponent.SetupColor(leftHero.GetMainColor(), rightHero.GetMainColor());
            // Progress is the elapsed fraction of the full egg time, e.g. 25 s left out of 100 s
            // gives 1 - 0.25 = 0.75. It is not clamped, so a passed deadline gives more than 1.
            StickyEggComponent.Progress = 1f - (float)((PreferencesUtil.Preferences.EggCompleteDateTime - TimeServerSyncComponet.ServerSyncDateTime).TotalSeconds / DifficultiesUtil.GetEggCompleteTimeSpan().TotalSeconds);
        }

        private void UpdateTimeState()
        {
            if (TimeServerSyncComponet.IsSync)
            {
                // Rest takes priority over the egg timer; with neither active and a good sync, the
                // timer is left as it is.
                if (PreferencesUtil.Preferences.RestoringHeroNameList.Any())
                {
                    TimerLeftComponent.SetTimerTime(PreferencesUtil.Preferences.HeroRestoringCompleteDateTime - TimeServerSyncComponet.ServerSyncDateTime);
                    return;
                }

                if (PreferencesUtil.Preferences.EggParentsHeroesList.Any())
                {
                    TimerLeftComponent.SetTimerTime(PreferencesUtil.Preferences.EggCompleteDateTime- TimeServerSyncComponet.ServerSyncDateTime);
                    return;
                }
                
                
            }
            else
            {
                TimerLeftComponent.SetUnactive();
            }
        }

        private void OnOneSecondTick(TimeSpan arg0)
        {
            if (TimeServerSyncComponet.IsSync)
            {
                // When rest has just ended, the helper moves the saved state to the egg phase and
                // returns true; the screen is then rebuilt behind the wall.
                if (DifficultiesUtil.CheckRestCompleteAndSetEgg(TimeServerSyncComponet.ServerSyncDateTime))
                {
                    StartCoroutine(SwitchFromRestToEggStateAsync());
                    return;
                }
                else
                {
                    if (TimeredComponent.IsEggCompete(TimeServerSyncComponet.ServerSyncDateTime))
                    {
                        // When the egg was already complete on entry, OnShow's delayed call does
                        // the hatching, so this tick only refreshes. Otherwise the egg completed
                        // while the screen was open, and it hatches now.
                        if (_needShowNewHero)
                        {
                            UpdateForceButtonState();
                            UpdateStickyEggState();
                        }
                        else
                        {
                            PlaceStickyAfterEgg();
                        }
                        return;
                    }
                }
            }

            // Reached when unsynced or when neither transition applies.
            UpdateForceButtonState();
            UpdateStickyEggState();
        }

        private IEnumerator SwitchFromRestToEggStateAsync()
        {
            var eventSystem = UnityEngine.EventSystems.EventSystem.current;

            eventSystem.enabled = false;
            SharedUiManager.Instance.HideDoneButton();
            // The wall hides the rebuild; input and the Done button stay off until it opens again.
            yield return WallManagerComponent.Instance.Close();
            UpdateForceButtonState();
            UpdateUpedComponents();

            StickyHomeBacgroundSpawnAreaComponent.Init(PreferencesUtil.Preferences.RestoringHeroNameList);

            UpdateStickyEggState();
            UpdateTimeState();
            yield return WallManagerComponent.Instance.Open();
            eventSystem.enabled = true;
            SharedUiManager.Instance.ShowDoneButton();
        }

        private void UpdateUpedComponents()
        {
            // Resting heroes move the widgets down and an egg moves them up; with neither, they
            // stay where they are.
            if (PreferencesUtil.Preferences.RestoringHeroNameList.Any())
            {
                foreach (var upedComponent in UpedComponentList)
                {
                    upedComponent.ToBot();
                }
            }
            else
            {
                if (PreferencesUtil.Preferences.EggParentsHeroesList.Any())
                {
                    foreach (var upedComponent in UpedComponentList)
                    {
                        upedComponent.ToTop();
                    }
                }
            }
        }

        public void PlaceStickyAfterEgg()
        {
            // Indexes the first parent directly, so an egg must exist; the particles take that
            // parent's color.
            StyckyEggBrokedParticlesComponent.Spawn(PreferencesUtil.Preferences.EggParentsHeroesList[0].GetMainColor());
            StickyEggContainer.gameObject.SetActive(false);

            bool heroNewForPlayer = false;
            // Adds the hatched hero to the player and reports through the out flag whether the
            // player already had it.
            var newHeroForRestingName = DifficultiesUtil.AddHeroFromEggToPlayer(out heroNewForPlayer);
            StartCoroutine(SpawnHeroFromEggWithDelay(newHeroForRestingName, heroNewForPlayer));
        }

        private IEnumerator SpawnHeroFromEggWithDelay(HeroName heroName, bool itsNewForPlayer)
        {
            yield return new WaitForSeconds(0.2f);
            StickyHomeBacgroundSpawnAreaComponent.SpawnStickyFromEgg(heroName, itsNewForPlayer);

            // Cleared only after the spawn, so ticks during the delay do not hatch again.
            _needShowNewHero = false;
        }

        private void OnDestroy()
        {
            // Removes the listener added in Start so the static ticker does not call a destroyed
            // object.
            TimeTicker.OnSecondsTick.RemoveListener(OnOneSecondTick);
        }
    }
}
