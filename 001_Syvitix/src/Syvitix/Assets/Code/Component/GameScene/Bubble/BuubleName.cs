using Syvitix.Assets.Code.Component.GameScene.Bubble ;

namespace Syvitix.Assets.Code.Component.GameScene.Bubble
{
    /// <summary>
    /// все пуолучющиес названия пузырей
    /// </summary>
    public enum BuubleName
    {
        /// <summary>
        /// Values grow with declaration order, from Small to Big.
        /// </summary>
        Small,
        Standart,
        Big
    }
}
