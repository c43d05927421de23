/*
 * Runs the sticky-mat scene flow. OnShow shows the cost and routes Done and hardware Back to
 * leaving, and Init spawns the available balls. After a ball is grabbed, ShowPizeAsync shows the
 * hero, opens the board and claims the prize automatically. GrabPrizeStickyBallAsync decrements
 * the ball count, unlocks new heroes and then shows either the out-of-balls offer or re-arms the
 * right button. Offer dialogs swap the Done and Back handlers, and dismissing one restores Back
 * and leaves the scene.
 */
using System;
using System.Collections;
using Syvitix.Assets.Code.Component.Dialogs;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.StickyMatScene.Button;
using Syvitix.Assets.Code.Component.StickyMatScene.PrizeBoard;
using Syvitix.Assets.Code.Component.StickyMatScene.StcikyBallContainer;
using Syvitix.Assets.Code.Util.Difficulties;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.Assets.Code.Util.Scene;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.StickyMatScene {
    public class StickyMatSceneManager : MonoBehaviour, ISceneManager {
        public StickyMatButtonComponent RigthButtonComponent;
        public PrizeBoardComponent PrizeBoardComponent;
        public ButtonStickyBallComponent ButtonStickyBallComponent;
        public Text TextCost;
        public StickyBallContainerComponent StickyBallContainerComponent;

        public static StickyMatSceneManager Instance { get; private set; }
        private bool isStickyBallGrabed = true;

        private void Start() {
            Instance = this;
        }

        public void OnShow() {
            // Shows the cost of one play.
            TextCost.text = DifficultiesUtil.GetStickyMatCost().ToString();
            SharedUiManager.Instance.ShowDoneButton();
            SharedUiManager.Instance.HideSettingsButton();
            SharedUiManager.Instance.OnDoneMenuClick = OnDoneMenuClick;
            SharedUiManager.Instance.OnHardWareBackClick = OnHardWareBackClick;
        }

        public void OnHide() { }


        private void OnHardWareBackClick() {
            OnDoneMenuClick();
        }

        private IEnumerator BackAsync() {
            // Clears the selection and disables the EventSystem, so no clicks land during the
            // transition. Input is re-enabled only after the wall reopens.
            var eventSystem = EventSystem.current;
            eventSystem.SetSelectedGameObject(null);
            eventSystem.enabled = false;
            yield return StartCoroutine(WallManagerComponent.Instance.Close());

            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas,
                MainSceneComponent.BackgroundCanvas));

            yield return StartCoroutine(WallManagerComponent.Instance.Open());
            eventSystem.enabled = true;

            // Destroys this manager before unloading the StickyMat scene.
            DestroyImmediate(gameObject); 
            SceneLoader.DestroyScene(Scene.StickyMat);
        }

        public IEnumerator Init() {
            // Spawns one ball per physics step, then pauses 0.1 s.
            yield return StickyBallContainerComponent.SpawnAsync(Preferences.AvailebleStickyBalls);
            yield return new WaitForSeconds(0.1f);
        }

        private void OnDoneMenuClick() {
            StartCoroutine(BackAsync());
        }

        public void OnStikyBallGrabed() {
            StartCoroutine(ShowPizeAsync());
        }

        public void OnPrizeStickyBallClick() {
            isStickyBallGrabed = true;
            StartCoroutine(GrabPrizeStickyBallAsync());
        }

        private IEnumerator GrabPrizeStickyBallAsync() {
            // Only a hero not yet opened becomes current and is added. A repeat hero leaves the
            // current one unchanged. The ball count drops before any animation.
            var dropedSticky = DifficultiesUtil.GetDropedHeroInStickyMat();
            Preferences.AvailebleStickyBalls--;
            if (!Preferences.OpenedHeroes.Contains(dropedSticky)) {
                Preferences.CurrentHeroName = dropedSticky;
                Preferences.AddOpenedHero(dropedSticky);
            }
            yield return ButtonStickyBallComponent.GrabAsync(dropedSticky);
            yield return PrizeBoardComponent.CloseAsync();
            // With the last ball used, both Done and Back now close the offer and leave. The
            // handlers they replace are captured for the dismissal callback.
            if (Preferences.AvailebleStickyBalls == 0) {
                var lastDoneAction = SharedUiManager.Instance.OnDoneMenuClick;
                var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;
                var baseDialog = OffersManagerComponent.ShowWaitNewStickyiesOffer((component) => {
                    HideEndedStickyBallsDialog(component, lastDoneAction, lastBackAction);
                });
                SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () => {
                    HideEndedStickyBallsDialog(baseDialog, lastDoneAction, lastBackAction);
                };
                yield break;
            }
            
            // Re-arms the right button when the score covers another play; otherwise it locks the
            // button and offers flies.
            if (ScoreCounterComponent.Instance.TotalScore >= DifficultiesUtil.GetStickyMatCost())  {
                RigthButtonComponent.interactable = true;
                RigthButtonComponent.StartPulse();;
            } else {
                RigthButtonComponent.interactable = false;
                RigthButtonComponent.StopPulse();
                ShowOfferToBuyFlies();
            }
        }

        /// <summary>
        /// Restores only the Back handler. It then starts hiding the dialog and leaving the scene
        /// as two parallel coroutines.
        /// </summary>
        private void HideEndedStickyBallsDialog(DialogBaseComponent baseDialog, 
            Action lastDoneAction, Action lastBackAction) {
            SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
            StartCoroutine(baseDialog.HideAsync());
            StartCoroutine(BackAsync());
        }

        /// <summary>
        /// Waits 0.2 s, shows the hero, waits for the board to open, waits 0.1 s more, then claims
        /// the prize.
        /// </summary>
        private IEnumerator ShowPizeAsync() {
            yield return new WaitForSeconds(0.2f);
            ButtonStickyBallComponent.Show();
            yield return PrizeBoardComponent.OpenAsync();
            yield return new WaitForSeconds(0.1f);
            OnPrizeStickyBallClick();
        }

        /// <summary>
        /// Same handler swap as the out-of-balls offer. Dismissing it also leaves the scene.
        /// </summary>
        public void ShowOfferToBuyFlies() {
            var lastDoneAction = SharedUiManager.Instance.OnDoneMenuClick;
            var lastBackAction = SharedUiManager.Instance.OnHardWareBackClick;
            var baseDialog = OffersManagerComponent.ShowhaventFliesOffer((component) => {
                HideEndedFliesDialog(component, lastDoneAction, lastBackAction);
            });
            SharedUiManager.Instance.OnHardWareBackClick = SharedUiManager.Instance.OnDoneMenuClick = () => {
                HideEndedFliesDialog(baseDialog, lastDoneAction, lastBackAction);
            }; 
        }

        private void HideEndedFliesDialog(DialogBaseComponent baseDialog, 
            Action lastDoneAction, Action lastBackAction) {
            SharedUiManager.Instance.OnHardWareBackClick = lastBackAction;
            StartCoroutine(baseDialog.HideAsync());
            StartCoroutine(BackAsync());
        }

        public void NavigateBack() {
            StartCoroutine(BackAsync());
        }
    }
}
