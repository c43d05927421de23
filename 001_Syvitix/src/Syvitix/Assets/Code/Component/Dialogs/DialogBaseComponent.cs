/*
 * Animated dialog with a single OK action. Show activates it and starts the show animation, and
 * HideAsync clears the animator flag and waits for the hidden state. ButFliesOfferAnimationEnd
 * deactivates the object and sets IsShow false, which ends that wait.
 */
using System;
using System.Collections;
using Syvitix.Assets.Code.Util.Coroutine;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.Dialogs
{
    public class DialogBaseComponent : MonoBehaviour, Syvitix.Assets.Code.Util.Coroutine.WaitIsShowStateCoroutine.IWaitShowState
    {
        public Animator Animator;
        public bool IsShow { get; private set; }
        private const string AnimatorOfferBuyFliesKey = "PanelOfferFliesShow";

        public Action OnOkClickAction;

        public void Show()
        {
            gameObject.SetActive(true);
            IsShow = true;

            Animator.SetBool(AnimatorOfferBuyFliesKey, true);
        }

        public IEnumerator HideAsync()
        {
            Animator.SetBool(AnimatorOfferBuyFliesKey, false);

            yield return new Syvitix.Assets.Code.Util.Coroutine.WaitShowStateCoroutine.WaitShowStateCoroutine(this, false);
        }

        public void ButFliesOfferAnimationEnd()
        {
            gameObject.SetActive(false);
            IsShow = false;
        }

        public void OkClickAction()
        {
            // The callback is optional; with none assigned an OK click does nothing and the dialog
            // stays open.
            if (OnOkClickAction != null)
                OnOkClickAction();
        }
    }
}
