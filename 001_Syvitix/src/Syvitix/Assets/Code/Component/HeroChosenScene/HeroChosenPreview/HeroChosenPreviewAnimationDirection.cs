namespace Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreview
{
    /// <summary>
    /// направление анимации HeroChosenPreview
    /// </summary>
    public enum HeroChosenPreviewAnimationDirection
    {
        /// <summary>
        /// Rigth is the default value 0.
        /// </summary>
        Rigth,
        Left
    }
}
