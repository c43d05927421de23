// Stand-in for Google Play Games' CommonStatusCodes (named by the tree's IClientImpl/TokenClient).
namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes
    {
        SuccessCached = -1,
        Success = 0,
        SignInRequired = 4,
        NetworkError = 7,
        InternalError = 8,
        Timeout = 15,
        Canceled = 16
    }
}
