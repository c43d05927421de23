namespace Syvitix.Assets.Code.Component.MainScene.MainSceneEffectManager
{
    /// <summary>
    /// WallDust is the only value, so it is also the default 0.
    /// </summary>
    public enum MainSceneEffect
    {
        /// <summary>
        /// пыль при столкновении с боковой стеной
        /// </summary>
        WallDust
    }
}
