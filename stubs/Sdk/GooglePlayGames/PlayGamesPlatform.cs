// Stand-in for Google Play Games' PlayGamesPlatform. Sign-in always succeeds for one local player;
// reported scores (the best per leaderboard) and achievement progress are kept in memory and
// returned by the loads; the "UI" calls print what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;

        private readonly PlayGamesLocalUser _localUser;
        private readonly Dictionary<string, PlayGamesScore> _bestScores = new Dictionary<string, PlayGamesScore>();
        private readonly Dictionary<string, PlayGamesAchievement> _achievements = new Dictionary<string, PlayGamesAchievement>();

        private PlayGamesPlatform()
        {
            _localUser = new PlayGamesLocalUser(this);
        }

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform()); }
        }

        /// <summary>
        /// The configuration is ignored here; the real platform builds its client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (_instance == null)
            {
                _instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            // Sign-in always succeeds here, with no account or network; the real platform can fail
            // and then calls back false.
            _localUser.authenticated = true;
            callback?.Invoke(true);
        }

        public void SignOut()
        {
            _localUser.authenticated = false;
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            LoadUsersWitAvatarURL(userIDs, players => callback?.Invoke(players.Cast<IUserProfile>().ToArray()));
        }

        public void LoadUsersWitAvatarURL(string[] userIds, Action<Player[]> callback)
        {
            var players = userIds.Where(id => _localUser.authenticated && id == _localUser.id)
                .Select(id => new Player(_localUser.userName, id, _localUser.AvatarURL)).ToArray();
            callback?.Invoke(players);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_localUser.authenticated)
            {
                PlayGamesScore best;
                if (!_bestScores.TryGetValue(board, out best) || score > best.value)
                {
                    // Rank is always 1 and scores last only in memory; real Play Games stores
                    // scores on its servers and ranks them among players.
                    _bestScores[board] = new PlayGamesScore(DateTime.Now, board, 1, _localUser.id, score);
                }
            }
            callback?.Invoke(_localUser.authenticated);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            PlayGamesScore best;
            callback?.Invoke(_bestScores.TryGetValue(leaderboardID, out best) ? new IScore[] { best } : new IScore[0]);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_localUser.authenticated)
            {
                PlayGamesAchievement achievement;
                if (!_achievements.TryGetValue(achievementID, out achievement))
                {
                    _achievements[achievementID] = achievement = new PlayGamesAchievement { id = achievementID };
                }
                achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
            }
            callback?.Invoke(_localUser.authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback?.Invoke(_achievements.Values.Cast<IAchievement>().ToArray());
        }

        /// <summary>
        /// This only logs; the real call opens the Play Games achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGames achievements UI: " + string.Join(", ", _achievements.Values.Select(a => a.id + " " + a.percentCompleted + "%")));
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("PlayGames leaderboards UI: " + string.Join(", ", _bestScores.Values.Select(s => s.leaderboardID + " " + s.value)));
        }

        public void ShowLeaderboardUI(string leaderboardId, Action<UIStatus> callback)
        {
            PlayGamesScore best;
            Debug.Log("PlayGames leaderboard UI " + leaderboardId + ": " + (_bestScores.TryGetValue(leaderboardId, out best) ? _localUser.userName + " " + best.value : "no scores"));
            callback?.Invoke(_localUser.authenticated ? UIStatus.Valid : UIStatus.NotAuthorized);
        }
    }
}
