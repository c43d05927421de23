/*
 * Lists music themes, and MusicThemeAttr binds each member to a string name.
 */
namespace Syvitix.Assets.Code.Component.MusicManager
{
    public enum MusicTheme
    {
        [MusicThemeAttr("music_main_theme")]
        Main
    }
}
