/*
 * Plain data holder for a social user's id, names and avatar URL.
 */
using Syvitix;

public class SocialFBUserInfo : ISocialUserInfo
{
    public string id { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Avatar200Url { get; set; }
}
