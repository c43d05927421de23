// Stand-in for Google Play Games' native PlatformConfiguration (named by the tree's IClientImpl).
namespace GooglePlayGames.Native.PInvoke
{
    internal abstract class PlatformConfiguration
    {
    }
}
