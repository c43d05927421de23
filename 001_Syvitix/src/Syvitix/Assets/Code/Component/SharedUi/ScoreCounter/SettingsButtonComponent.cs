using UnityEngine;

namespace Syvitix.Assets.Code.Component.SharedUi.ScoreCounter
{
    /// <summary>
    /// Обучает логику класса с кнопкой действующий на settings меню
    /// </summary>
    public class SettingsButtonComponent : MonoBehaviour
    {
        /// <summary>
        /// The Animator needs a bool parameter named "IsShow". Show and Hide only flip it, and the
        /// animation clips do the visual change.
        /// </summary>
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
