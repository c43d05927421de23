/*
 * Extends the user profile with one leaderboard entry: the raw and formatted score, rank,
 * leaderboard id and score date.
 */
using System;

namespace Syvitix.VkSocialPluginSharing
{
    public class SocialSharingUserScoreProfile : SocialSharingUserProfile
    {
        public DateTime DateTime { get; set; }
        public long Value { get; set; }
        public string FormatedValue { get; set; }
        public string LeaderBoardId { get; set; }
        public int Rank { get; set; }
    }
}
