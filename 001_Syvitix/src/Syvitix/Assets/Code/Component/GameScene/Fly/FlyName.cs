/*
 * Lists the fly kinds that game code tells apart by name.
 */
namespace Syvitix.Assets.Code.Component.GameScene.Fly
{
    public enum FlyName
    {
        Normal,
        Big,
        Greedy
    }
}
