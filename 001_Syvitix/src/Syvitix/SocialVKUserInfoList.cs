using System.Collections.Generic;
using VkSocialPlugin.VkResponse;

namespace Syvitix
{
    /// <summary>
    /// Wraps a VK friends response as a list of ISocialUserInfo.
    /// </summary>
    public class SocialVKUserInfoList : VkAppFriendsResponse, ISocialUserInfoList
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SocialVKUserInfoList" /> class.
        /// </summary>
        /// <param name="response">The response.</param>
        public SocialVKUserInfoList(VkAppFriendsResponse response)
        {
            // With a null response, Items stays null and Count keeps its default.
            if (response == null)
            {
                return;
            }
            Items = new List<ISocialUserInfo>();
            // Count is taken from the response, so it can differ from the number of Items loaded
            // in this page.
            Count = response.Count;
            // Throws when response.Items is null.
            for (var i = 0; i < response.Items.Count; i++)
            {
                var item = response.Items[i];
                Items.Add(new SocialVKUserInfo(item));
            }
        }

        /// <summary>
        ///     Gets or sets the items.
        /// </summary>
        /// <value>
        ///     The items.
        /// </value>
        public new List<ISocialUserInfo> Items { get; set; }
    }
}
