// Stand-in for Google Play Games' TurnBasedMatch (named by the configuration delegates; never raised).
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class TurnBasedMatch
    {
    }
}
