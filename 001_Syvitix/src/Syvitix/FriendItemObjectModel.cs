/*
 * Data for one friend row: the display name, the social user id, and whether an invite can still
 * be sent.
 */
namespace Syvitix
{
    public class FriendItemObjectModel
    {
        public string objectName;

        public string userId;

        public bool canInvite = true;

        public FriendItemObjectModel(string name)
        {
            objectName = name;
        }
    }
}
