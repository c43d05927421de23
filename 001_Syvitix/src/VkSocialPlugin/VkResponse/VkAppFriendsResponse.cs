using System.Collections.Generic;

namespace VkSocialPlugin.VkResponse
{
    /// <summary>
    /// One page of friends: Count is the total, Items the users of this page.
    /// </summary>
    public class VkAppFriendsResponse
    {
        public int Count { get; set; }
        public List<VkUserInfo> Items { get; set; }
    }
}
