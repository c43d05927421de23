/*
 * Holds a social user's id, first and last names and an avatar URL, all settable.
 */
namespace Syvitix
{
    public interface ISocialUserInfo
    {
        string id { get; set; }

        string FirstName { get; set; }

        string LastName { get; set; }

        string Avatar200Url { get; set; }
    }
}
