/*
 * Exposes the menu logo's animator and three particle bursts through a static ILogoComponent
 * instance set in Start. Show fires the full-show trigger only on its first call, then sets the
 * visible flag; Hide clears that flag.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Component.MenuScene.Logo
{
    public class LogoComponent : MonoBehaviour, ILogoComponent
    {
        public ParticleSystem ParticleSystemForJump;
        public ParticleSystem ParticleSystemForSticky;
        public ParticleSystem ParticleSystemForSuper;

        public Animator Animator;
        private const string AnimatorIsShowKey = "IsShow";
        private const string AnimatorIsFullShowKey = "FullShow";
        /// <summary>
        /// Static, so it outlives this instance and scene reloads; the full-show trigger fires at
        /// most once per run.
        /// </summary>
        private static bool _isFullShowed = false;

        public static ILogoComponent Instance { get; private set; }

        private void Start()
        {
            // Set in Start, so Instance does not point to this object until Start has run.
            Instance = this;
        }

        public void SplashOnJump()
        {
            ParticleSystemForJump.Play();
        }

        public void SplashOnSticky()
        {
            ParticleSystemForSticky.Play();
        }

        public void SplashOnSuper()
        {
            ParticleSystemForSuper.Play();
        }

        public void Show()
        {
            if (!_isFullShowed)
            {
                Animator.SetTrigger(AnimatorIsFullShowKey);
                _isFullShowed = true;
            }

            Animator.SetBool(AnimatorIsShowKey, true);
        }

        public void Hide()
        {
            Animator.SetBool(AnimatorIsShowKey, false);
        }
    }
}
