/*
 * Shows and hides its effect by setting the Animator bool IsShow to true or false, and the
 * Animator plays the matching animation.
 */
namespace Syvitix.Assets.Code.Component.MainScene.CameraEffects
{
    public class CameraGreedyComponent : CameraEffect.CameraEffectComponentAbstract
    {
        private const string AnimatorShowKey = "IsShow";

        public override void Show()
        {
            Animator.SetBool(AnimatorShowKey, true);
        }

        public override void Hide()
        {
            Animator.SetBool(AnimatorShowKey, false);
        }
    }
}
