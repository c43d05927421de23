// Stand-in for Google Play Games' CommonStatusCodes (named by the tree's IClientImpl/TokenClient).
namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
    }
}
