/*
 * Sends an animated element to the bottom or the top by setting the animator's "OnBot" bool. The
 * controller plays the move.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyHomeScene.Uped {
    public class UpedComponent : MonoBehaviour {
        public Animator Animator;
        private const string AnimatorOnBotKey = "OnBot";

        public void ToTop() {
            Animator.SetBool(AnimatorOnBotKey, false);
        }

        public void ToBot() {
            Animator.SetBool(AnimatorOnBotKey, true);
        }
    }
}
