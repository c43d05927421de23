/*
 * Controls the hero selection screen. Previous and next arrows slide between hero previews, and
 * one action button changes to match the hero shown. Each switch updates the name panel, hides the
 * button, sets its state and label, and shows it again while the preview slides, with the arrows
 * disabled for a fixed time. Selecting an opened hero saves it as current, while the Chosen and
 * Bue actions hand off to other screen managers. A running flag and a waiter enumerator keep one
 * switch from overlapping another.
 */
using System;
using System.Collections;
using Syvitix.Assets.Code.Component.HeroChosenScene.ActionButton;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreview;

using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreviewContainer;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroNamePanel;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenElement
{
    public class HeroChosenElementComponent : MonoBehaviour
    {
        public Animator Animator;

        private const string AnimatorIsPrevNextButtonEnableKey = "IsPrevNextButtonEnable";

        public HeroChosenPreviewContainerComponent HeroChosenPreviewContainerComponent;

        public ActionButtonComponent ActionButtonComponent;

        public HeroNamePanelComponent HeroNamePanelComponent;

        private const string CatchTestKey = "BTN_CATCH";
        private const string InRestTextKey = "BTN_IN_REST";

        private bool _actionButtonActiveState;

        /// <summary>
        /// Opens in the Chosen state, matching the name panel, which shows the current hero.
        /// </summary>
        void Start()
        {
            ActionButtonComponent.SetVisibility(true);
            ActionButtonComponent.SetButtonState(ActionButtonComponent.ButtonState.Chosen);
            StartCoroutine(ActionButtonComponent.ShowAsync());
            ActionButtonComponent.SetActive(true);
            
            HeroNamePanelComponent.Text.text = Preferences.CurrentHeroName.GetTranslatedName();

        }

        /// <summary>
        /// Runs the shared done-menu handler if one is assigned.
        /// </summary>
        public void ChosenClick()
        {
            if (SharedUiManager.Instance.OnDoneMenuClick != null)
            {
                SharedUiManager.Instance.OnDoneMenuClick();
            }
            
        }

        /// <summary>
        /// Saves the previewed hero as current, then turns the button to Chosen. The arrows stay
        /// disabled until the button has hidden and shown again.
        /// </summary>
        public void SelectClick()
        {
            var nextHeroName = HeroChosenPreviewContainerComponent.HeroChosenPreviewComponentCurrent.HeroName;
            Preferences.CurrentHeroName = nextHeroName;
            StartCoroutine(SwitchButtonStateWithDisabledChosenButtons(ButtonState.Chosen, nextHeroName));

        }

        public void BueClick()
        {
            HeroChosenSceneComponent.Instance.OnStickyMatClick();
        }

        private IEnumerator SwitchButtonStateWithDisabledChosenButtons(ButtonState state, HeroName heroName)
        {
            SetButtonsDisable();
            yield return StartCoroutine(SwitchButtonStateTo(state, heroName));
            SetButtonsEnable();

        }

        /// <summary>
        /// Ignored while a switch runs. ShowAsync also waits on the same flag before setting it.
        /// </summary>
        public void NextClick()
        {
            if(IsShowAnimationRun)
                return;

            StartCoroutine(ShowNextAsync());
        }

        public bool IsShowAnimationRun { get; private set; }

        /// <summary>
        /// Next slides the preview left, and Prev slides it right.
        /// </summary>
        private IEnumerator ShowNextAsync()
        {
            return ShowAsync(HeroChosenPreviewAnimationDirection.Left);
        }

        public void PrevClick()
        {
            if (IsShowAnimationRun)
                return;
            StartCoroutine(ShowPrevAsync());
        }

        private IEnumerator ShowPrevAsync()
        {
            return ShowAsync(HeroChosenPreviewAnimationDirection.Rigth);
        }

        private IEnumerator ShowAsync(HeroChosenPreviewAnimationDirection direction)
        {
            // Waits while another switch runs, then holds the flag for the whole preview switch so
            // that NextClick and PrevClick ignore clicks.
            yield return new WaitChoseCompleteCoroutine(this);
            IsShowAnimationRun = true;
            yield return StartCoroutine(SwitchPreviewAsync(direction));            
            IsShowAnimationRun = false;
        }

        private IEnumerator SwitchPreviewAsync(HeroChosenPreviewAnimationDirection direction)
        {
            // Arrows stay disabled for 1.2 s of scaled time, however long the switch itself takes.
            // At the end they come back, and the action button gets its stored active state.
            StartCoroutine(DisableButtonsForDelay(1.2f));
            {
                var nextHeroName = HeroChosenPreviewContainerComponent.GetNextHeroName(direction);
                // A hero not yet opened is shown as a shadow, with a placeholder instead of its
                // name.
                var isSHadowShow= !Preferences.OpenedHeroes.Contains(nextHeroName);
                if (!isSHadowShow)
                {
                    HeroNamePanelComponent.Switch(nextHeroName.GetTranslatedName());
                }
                else
                {
                    HeroNamePanelComponent.Switch("- - -");
                }

                {
                    // Hiding the old preview and changing the button run in parallel. The new
                    // preview starts 0.3 s later, and the switch ends 0.1 s after that preview has
                    // finished showing.
                    StartCoroutine(HeroChosenPreviewContainerComponent.HideCurrent(direction));
                    StartCoroutine(SwitchButtonStateTo(GetButtonStateForNextPreview(nextHeroName), nextHeroName));
                    yield return new WaitForSeconds(0.3f);
                    yield return StartCoroutine(
                        HeroChosenPreviewContainerComponent.ShowNextAsync(direction, nextHeroName, isSHadowShow));
                }


            } 
            yield return new WaitForSeconds(0.1f);
        }

        private IEnumerator DisableButtonsForDelay(float delay)
        {
            SetButtonsDisable();
            yield return new WaitForSeconds(delay);
            SetButtonsEnable();
        }

        /// <summary>
        /// Disables the button, waits for its hide animation, sets the new state and shows it
        /// again. InRest and Bue also get a translated label, while Chosen and Select keep whatever
        /// label the button had.
        /// </summary>
        private IEnumerator SwitchButtonStateTo(ButtonState state, HeroName heroName)
        {
            ActionButtonComponent.SetActive(false);
            {
                var active = true; 
                yield return StartCoroutine(ActionButtonComponent.HideAsync());
                switch (state)
                {
                    case ButtonState.InRest:
                        // Each case maps to ActionButtonComponent.ButtonState by name, not by
                        // number, because the two enums number Chosen and Select differently.
                        ActionButtonComponent.SetButtonState(global::Syvitix.Assets.Code.Component.HeroChosenScene.ActionButton.ActionButtonComponent.ButtonState.InRest);

                        ActionButtonComponent.SetActiveBtnText(Translations.GetTranslations(InRestTextKey));
                        
                        break;
                    case ButtonState.Bue:
                        ActionButtonComponent.SetButtonState(global::Syvitix.Assets.Code.Component.HeroChosenScene.ActionButton.ActionButtonComponent.ButtonState.Bue);

                        ActionButtonComponent.SetActiveBtnText(Translations.GetTranslations(CatchTestKey));
                        break;
                    case ButtonState.Chosen:
                        ActionButtonComponent.SetButtonState(global::Syvitix.Assets.Code.Component.HeroChosenScene.ActionButton.ActionButtonComponent.ButtonState.Chosen);
                        break;
                    case ButtonState.Select:
                        ActionButtonComponent.SetButtonState(global::Syvitix.Assets.Code.Component.HeroChosenScene.ActionButton.ActionButtonComponent.ButtonState.Select);

                        break;
                    default:
                        throw new ArgumentOutOfRangeException("state", state, null);
                }
                // Stored as true once the new state is set, so the next SetButtonsEnable enables
                // the button.
                _actionButtonActiveState = active;
            }
            yield return StartCoroutine(ActionButtonComponent.ShowAsync());
        }

        /// <summary>
        /// Checks run in priority order. A resting hero gives InRest even if it is current, then
        /// the current hero gives Chosen, an opened hero Select, and any other Bue. For example, an
        /// opened hero that is neither current nor resting gives Select.
        /// </summary>
        private ButtonState GetButtonStateForNextPreview(HeroName nextHeroName)
        {
            if (Preferences.RestoringHeroNameList.Contains(nextHeroName))
            {
                return ButtonState.InRest;
            }
            if (nextHeroName == Preferences.CurrentHeroName)
            {
                return ButtonState.Chosen;
            }
            if (Preferences.OpenedHeroes.Contains(nextHeroName))
            {
                return ButtonState.Select;
            }
            return ButtonState.Bue;
        }

        /// <summary>
        /// Local to this screen. Here Chosen is 1 and Select 2, the reverse of the action button's
        /// enum.
        /// </summary>
        private enum ButtonState
        {
            Bue = 0,
            Chosen = 1,
            Select = 2,
            InRest = 3,
        }

        private void SetButtonsDisable()
        {
            Animator.SetBool(AnimatorIsPrevNextButtonEnableKey, false);
        }

        /// <summary>
        /// The stored active state starts false and becomes true in each button switch once its
        /// hide animation has finished.
        /// </summary>
        private void SetButtonsEnable()
        {
            Animator.SetBool(AnimatorIsPrevNextButtonEnableKey, true);
            ActionButtonComponent.SetActive(_actionButtonActiveState);
        }

        /// <summary>
        /// A coroutine yielding this resumes once IsShowAnimationRun is false, checked once per
        /// frame.
        /// </summary>
        private class WaitChoseCompleteCoroutine : IEnumerator
        {
            public WaitChoseCompleteCoroutine(HeroChosenElementComponent chosenElementComponent )
            {
                HeroChosenElementComponent = chosenElementComponent;
            }

            private HeroChosenElementComponent HeroChosenElementComponent { get; set; }

            public bool MoveNext()
            {
                return HeroChosenElementComponent.IsShowAnimationRun;
            }

            public void Reset()
            {

            }

            public object Current { get; private set; }
        }

    }
}
