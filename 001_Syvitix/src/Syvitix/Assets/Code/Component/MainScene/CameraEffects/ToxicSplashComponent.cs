/*
 * Plays its effect by firing the Animator trigger Show, and Hide does nothing, so the animation
 * has to end on its own.
 */
namespace Syvitix.Assets.Code.Component.MainScene.CameraEffects
{
    public class ToxicSplashComponent : CameraEffect.CameraEffectComponentAbstract
    {
        private const string AnimatorShowKey = "Show";

        public override void Show()
        {
            Animator.SetTrigger(AnimatorShowKey);
        }

        public override void Hide()
        {
        }
    }
}
