/*
 * Shows and hides the hero selection menu. The Animator's bool is the only record of visibility,
 * and the background image is switched along with it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Component.StickyHomeScene.StickySelectMenu
{
    public class StickySelectMenuComponent : MonoBehaviour
    {
        public Animator Animator;
        public Image ImageBackground;

        private const string AnimatorIsShowKey = "IsShow";

        public bool IsShow
        {
            // Reads the animator parameter directly, so IsShow reflects the last Show or Hide call
            // even while the transition is still playing.
            get { return Animator.GetBool(AnimatorIsShowKey); }
        }

        public void Show()
        {
            Animator.SetBool(AnimatorIsShowKey, true);
            ImageBackground.gameObject.SetActive(true);
        }

        public void Hide()
        {
            Animator.SetBool(AnimatorIsShowKey, false);
            ImageBackground.gameObject.SetActive(false);
        }
        
    }
}
