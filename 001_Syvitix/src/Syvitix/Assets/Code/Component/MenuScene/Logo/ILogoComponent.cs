namespace Syvitix.Assets.Code.Component.MenuScene.Logo
{
    /// <summary>
    /// Shows and hides the logo.
    /// </summary>
    public interface ILogoComponent
    {
        /// <summary>
        /// отображение
        /// </summary>
        void Show();

        /// <summary>
        /// скрытие
        /// </summary>
        void Hide();
    }
}
