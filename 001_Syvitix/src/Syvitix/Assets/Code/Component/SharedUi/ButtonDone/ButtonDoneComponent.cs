/*
 * Shows or hides the done button by setting the Animator's "IsShow" bool; the animator's states
 * perform the visible transition.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component.SharedUi.ButtonDone
{
    public class ButtonDoneComponent : MonoBehaviour
    {
        public Animator Animator;

        private const string AnimatroIsShowKey = "IsShow";

        internal void Show()
        {
            Animator.SetBool(AnimatroIsShowKey, true);
        }
        internal void Hide()
        {
            Animator.SetBool(AnimatroIsShowKey, false);
        }
    }
}
