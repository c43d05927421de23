// Stand-in for Google Play Games' UIStatus (result of a shown UI).
namespace GooglePlayGames.BasicApi
{
    public enum UIStatus
    {
        Valid = 1,
        NotAuthorized = -3
    }
}
