/*
 * Drives a hero-selection action button through an animator. An integer state picks which of four
 * buttons shows, and bool parameters control visibility, enablement and a show or hide animation.
 * ShowAsync and HideAsync set a running flag and return an enumerator that keeps a yielding
 * coroutine waiting until an animation-complete handler clears the flag. Label text goes to the
 * main or the rest button, depending on the last state set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.ActionButton
{
    public class ActionButtonComponent : MonoBehaviour
    {
        public Animator Animator;

        private const string AnimatorIsShowKey = "IsShow";
        private const string AnimatorIsVisibleKey = "IsVisible";
        private const string AnimatorIsButtonEnableKey = "ButtonIsEnable";
        private const string AnimatorBtnStaetKey = "BtnState";


        /// <summary>
        /// Only OnShowAnimayionComplete or OnHideAnimationComplete clear this flag. If neither is
        /// called, every coroutine waiting on it stays suspended.
        /// </summary>
        public bool IsAnimationRun { get; private set; }

        /// <summary>
        /// A coroutine yielding this has MoveNext called once per frame and continues once it
        /// returns false. Current stays null throughout.
        /// </summary>
        public class WaitActionButtonComponentAnimationCompleteCoroutine : IEnumerator
        {
            public WaitActionButtonComponentAnimationCompleteCoroutine(ActionButtonComponent actionButtonComponent)
            {
                ActionButtonComponent = actionButtonComponent;
            }

            public ActionButtonComponent ActionButtonComponent { get; private set; }

            public bool MoveNext()
            {
                return ActionButtonComponent.IsAnimationRun;
            }

            public void Reset()
            {
                
            }

            public object Current { get; private set; }
        }

        public Button Bue;
        public Button Select;
        public Button Chosen;
        public Button Rest;

        public Text TextOnButton;

        public Text TextOnRestButton;

        private ButtonState? _currentButtonState;

        /// <summary>
        /// A repeated state is skipped, so the animator parameter changes only on a new value. The
        /// first call always sets it.
        /// </summary>
        public void SetButtonState(ButtonState buttonState)
        {
            if ((_currentButtonState != null) && (buttonState == _currentButtonState.Value))
            {
                return;
            }
            Animator.SetInteger(AnimatorBtnStaetKey, (int) buttonState);
            _currentButtonState = buttonState;
        }

        public void SetVisibility(bool isVisible)
        {
            Animator.SetBool(AnimatorIsVisibleKey, isVisible);
        }

        public void OnShowAnimayionComplete()
        {
            IsAnimationRun = false;
        }

        public void OnHideAnimationComplete()
        {
            IsAnimationRun = false;
        }

        /// <summary>
        /// Sets the animator flag immediately. The returned waiter only matters if the caller
        /// yields it.
        /// </summary>
        public IEnumerator ShowAsync()
        {
            IsAnimationRun = true;
            Animator.SetBool(AnimatorIsShowKey, true);
            return new WaitActionButtonComponentAnimationCompleteCoroutine(this);
        }

        public IEnumerator HideAsync()
        {
            IsAnimationRun = true;
            Animator.SetBool(AnimatorIsShowKey, false);
            return new WaitActionButtonComponentAnimationCompleteCoroutine(this);
        }

        public void SetActiveBtnText(string text)
        {
            // Text passed before any state has been set is dropped.
            if (!_currentButtonState.HasValue)
                return;

            switch (_currentButtonState.Value)
            {
                case ButtonState.Bue:
                case ButtonState.Select:
                case ButtonState.Chosen:
                    TextOnButton.text = text;
                    break;
                case ButtonState.InRest:
                    TextOnRestButton.text = text;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void SetActive(bool isActive)
        {
            Animator.SetBool(AnimatorIsButtonEnableKey, isActive);
        }

        /// <summary>
        /// Sent to the animator as its integer state parameter, so these numbers must match the
        /// animator's transitions.
        /// </summary>
        public enum ButtonState
        {
            Bue = 0,
            Select = 1,
            Chosen = 2,
            InRest = 3,
        }
    }
}
