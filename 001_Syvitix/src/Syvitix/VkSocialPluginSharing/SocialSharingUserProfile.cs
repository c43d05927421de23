/*
 * Plain data holder for a social user's name, id, friend flag, state and avatar, filled from
 * Google Play data by GoogleSocialSharingManager.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Syvitix.VkSocialPluginSharing
{
    public class SocialSharingUserProfile
    {
        public string NickName { get; set; }
        public string Id { get; set; }
        public bool IsFriend { get; set; }
        public UserState State { get; set; }
        public Texture2D AvatarTexture2D { get; set; }
        public string AvatarUrl { get; set; }
    }
}
