namespace Syvitix.Assets.Code.Component.HeroChosenScene.NewActionButon
{
    /// <summary>
    /// состояния NewActionButton
    /// </summary>
    public enum NewActionButtonState
    {
        /// <summary>
        /// герой открыт
        /// </summary>
        Opened,

        /// <summary>
        /// герой на отдыхе
        /// </summary>
        InRest,

        /// <summary>
        /// можно купить
        /// </summary>
        CanBuy,

        /// <summary>
        /// получается в sitckyMat
        /// </summary>
        CanWinInStickyMat,

        /// <summary>
        /// выбран
        /// </summary>
        Chosen
    }
}
