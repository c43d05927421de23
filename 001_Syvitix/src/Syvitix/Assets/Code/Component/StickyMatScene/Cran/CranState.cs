namespace Syvitix.Assets.Code.Component.StickyMatScene.Cran
{
    /// <summary>
    /// состояния крана
    /// </summary>
    public enum CranState
    {
        /// <summary>
        /// The crane cycles through these states. Idle is the default value 0.
        /// </summary>
        Idle,
        Move,
        Grab,
        WaitPlay
    }
}
