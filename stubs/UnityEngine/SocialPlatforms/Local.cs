// Stand-in for Unity's Local social platform, the default Social.Active: its user never signs in.
using System;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    public class Local : ISocialPlatform
    {
        private readonly LocalUser _localUser;

        public Local()
        {
            _localUser = new LocalUser(this);
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback?.Invoke(new IUserProfile[0]);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            callback?.Invoke(new IAchievementDescription[0]);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(new IAchievement[0]);
        }

        public IAchievement CreateAchievement()
        {
            return null;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            callback?.Invoke(new IScore[0]);
        }

        public ILeaderboard CreateLeaderboard()
        {
            return null;
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("ShowAchievementsUI: not signed in");
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("ShowLeaderboardUI: not signed in");
        }

        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void Authenticate(ILocalUser user, Action<bool, string> callback)
        {
            callback?.Invoke(false, "No social platform is active");
        }

        public void LoadFriends(ILocalUser user, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            callback?.Invoke(false);
        }

        public bool GetLoading(ILeaderboard board)
        {
            return false;
        }
    }
}
