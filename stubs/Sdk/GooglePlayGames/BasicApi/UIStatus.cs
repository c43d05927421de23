// Stand-in for Google Play Games' UIStatus (result of a shown UI).
namespace GooglePlayGames.BasicApi
{
    public enum UIStatus
    {
        Valid = 1,
        InternalError = -2,
        NotAuthorized = -3,
        Timeout = -5,
        UserClosedUI = -6
    }
}
