// Stand-in for Google Play Games' PlayGamesUserProfile. The stand-in users have no avatar image.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesUserProfile : IUserProfile
    {
        public PlayGamesUserProfile(string userName, string id, string avatarUrl)
        {
            this.userName = userName;
            this.id = id;
            AvatarURL = avatarUrl;
        }

        public string userName { get; private set; }
        public string id { get; private set; }
        public bool isFriend { get { return false; } }
        public UserState state { get { return UserState.Online; } }
        /// <summary>
        /// This is always null here; the real profile loads the avatar image from AvatarURL.
        /// </summary>
        public Texture2D image { get { return null; } }
        public string AvatarURL { get; private set; }
    }
}
