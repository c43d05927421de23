using Syvitix.Assets.Code.Attribute;
using Syvitix.Assets.Code.Util.Scene;

namespace Syvitix.Assets.Code.Component.MainScene.TutorialShared
{
    /// <summary>
    /// все подсказки, которые в одна сцена и называются в SharedTutorialManager
    /// </summary>
    public enum TutorialSharedName
    {
        /// <summary>
        /// Hero Shop
        /// </summary>
        [TutorialSharedNameAttr("TUTORIAL_CAMERA_HERO_SHOP_TRANSLATION", 0.7f, Scene.Menu)]
        HeroShop = 1,

        /// <summary>
        /// HeroCatch NavigationToStickymat
        /// </summary>
        [TutorialSharedNameAttr("TUTORIAL_CAMERA_HERO_CATCH_NAVIGATION_TO_STICKYMAT_TRANSLATION", 0.7f, Scene.HeroChosen)]
        HeroCatchNavigationToStickymat = 2,

        /// <summary>
        /// Stickymat START PLAY
        /// </summary>
        [TutorialSharedNameAttr("TUTORIAL_CAMERA_HERO_STICKYMAT_START_PLAY_TRANSLATION", 0.7f, Scene.StickyMat)]
        StickymatStartPlay = 3
    }
}
