// Stand-in for Google Play Games' PlayerStats (named by the tree's IClientImpl).
namespace GooglePlayGames.BasicApi
{
    public class PlayerStats
    {
    }
}
