// Stand-in for Google Play Games' Invitation (named by the configuration delegates; never raised).
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }
}
