// Stand-in for Unity's LocalUser of the Local platform: not signed in.
using System;

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        private readonly ISocialPlatform _platform;

        public LocalUser(ISocialPlatform platform)
        {
            _platform = platform;
        }

        public void Authenticate(Action<bool> callback)
        {
            _platform.Authenticate(this, callback);
        }

        public void Authenticate(Action<bool, string> callback)
        {
            _platform.Authenticate(this, callback);
        }

        public void LoadFriends(Action<bool> callback)
        {
            _platform.LoadFriends(this, callback);
        }

        public IUserProfile[] friends
        {
            get { return new IUserProfile[0]; }
        }

        public bool authenticated
        {
            get { return false; }
        }

        public bool underage
        {
            get { return false; }
        }

        public string userName
        {
            get { return "Uninitialized"; }
        }

        public string id
        {
            get { return "0"; }
        }

        public bool isFriend
        {
            get { return false; }
        }

        public UserState state
        {
            get { return UserState.Offline; }
        }

        public Texture2D image
        {
            get { return null; }
        }
    }
}
