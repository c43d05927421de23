/*
 * Animated yes/no dialog. Show sets the message and stores the result callback before activating
 * and animating in. OnConfirmClick reports the choice but does not hide the dialog, so callers run
 * HideAsync, which waits until ButFliesOfferAnimationEnd deactivates the object and clears IsShow.
 */
using System;
using System.Collections;
using Syvitix.Assets.Code.Util.Coroutine;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix
{
    public class DialogConfirmComponent : MonoBehaviour, Syvitix.Assets.Code.Util.Coroutine.WaitIsShowStateCoroutine.IWaitShowState
    {
        public Animator Animator;
        public Text ButtonYesText;
        public Text ButtonNoText;
        public Text ContentText;
        public bool IsShow { get; private set; }
        private const string AnimatorOfferBuyFliesKey = "PanelOfferFliesShow";

        private Action<bool> _onConfirmed;

        public void Show(string text, Action<bool> onResult)
        {
            ContentText.text = text;
            // Each Show replaces the stored callback, so only the latest caller receives the next
            // click's result.
            _onConfirmed = onResult;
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

        public void OnConfirmClick(bool isConfirmed)
        {
            // With no callback stored, a click does nothing.
            if (_onConfirmed != null)
                _onConfirmed(isConfirmed);
        }
    }
}
