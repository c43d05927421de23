/*
 * Names the effects passed to ICameraEffectManagerComponent for showing or hiding.
 */
namespace Syvitix.Assets.Code.Component.MainScene.CameraEffectManager
{
    public enum CameraEffect
    {
        ToxicSplash,
        Freeze,
        Greedy
    }
}
