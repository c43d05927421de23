namespace Syvitix.Assets.Code.Component.GameScene.LeaderBoardUI
{
    /// <summary>
    /// HideAll shows no part of the leaderboard element. The other two differ only in whether the
    /// user icon is shown.
    /// </summary>
    public enum LeaderBoardUIElementType
    {
        /// <summary>
        /// все скрыто
        /// </summary>
        HideAll,
        /// <summary>
        /// без иконки пользователя
        /// </summary>
        WithoutAvatar,

        /// <summary>
        /// с иконкой пользователя
        /// </summary>
        WithAvatar
    }
}
