// Stand-in for Google Play Games' PlayGamesLocalUser: the player on this device.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        private readonly PlayGamesPlatform _platform;

        /// <summary>
        /// The name and id are fixed; the real local user reads them from the signed-in account.
        /// </summary>
        internal PlayGamesLocalUser(PlayGamesPlatform platform)
            : base("Local Player", "local-player", null)
        {
            _platform = platform;
        }

        public void Authenticate(Action<bool> callback)
        {
            _platform.Authenticate(this, callback);
        }

        public bool authenticated { get; internal set; }
    }
}
