/*
 * Shows or hides one CameraEffect per call, and each call names the effect.
 */
namespace Syvitix.Assets.Code.Component.MainScene.CameraEffectManager
{
    public interface ICameraEffectManagerComponent
    {
        void ShowEffect(CameraEffect cameraEffect);
        void HideEffect(CameraEffect cameraEffect);
    }
}
