/*
 * A UI button that switches a pulsing animation on or off through the "Impulse" bool on the
 * animator that Selectable exposes.
 */
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.StickyMatScene.Button {
    public class StickyMatButtonComponent : UnityEngine.UI.Button {
        public const string AnimatorImpulseKey = "Impulse";

        public void StartPulse() {
            animator.SetBool(AnimatorImpulseKey, true);
        }

        public void StopPulse() {
            animator.SetBool(AnimatorImpulseKey, false);
        }
    }
}
