/*
 * Connects the game to Google Play Games: it signs the player in, reports scores and achievements,
 * opens the platform UIs and builds a leaderboard list of player profiles. Each async platform
 * call sets an in-progress flag that its callback clears. The matching Wait class, returned or
 * yielded to a Unity coroutine, keeps that coroutine waiting until the flag clears. PostScore and
 * PostAchievement throw unless Init has finished with success. Leaderboard results are cached per
 * instance, so later requests are answered from the cache and refreshed in the background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Util.Achievements;
using Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.VkSocialPluginSharing
{
    public class GoogleSocialSharingManager : ISocialSharingManager
    {
        public TimeSpan LoadingTimeOut = TimeSpan.FromSeconds(3);
        
        public GoogleSocialSharingManager()
        {
            
        }

        /// <summary>
        /// Acts as a nested coroutine: MoveNext stays true while sign-in runs, and a null Current
        /// makes Unity check again next frame.
        /// </summary>
        private class WaitInit : IEnumerator
        {
            private GoogleSocialSharingManager _googleSocialSharingManager;

            public WaitInit(GoogleSocialSharingManager googleSocialSharingManager)
            {
                _googleSocialSharingManager = googleSocialSharingManager;
            }

            #region IEnumerator
            public bool MoveNext()
            {
                return _googleSocialSharingManager != null && _googleSocialSharingManager.IsInitInProgress;
            }

            public void Reset() { }
            
            public object Current { get; private set; }
            #endregion
        }
        
        /// <summary>
        /// Waits the same way as WaitInit, on the score report flag.
        /// </summary>
        private class WaitScoreSend : IEnumerator
        {
            private GoogleSocialSharingManager _googleSocialSharingManager;

            public WaitScoreSend(GoogleSocialSharingManager googleSocialSharingManager)
            {
                _googleSocialSharingManager = googleSocialSharingManager;
            }

            #region IEnumerator
            public bool MoveNext()
            {
                return _googleSocialSharingManager != null && _googleSocialSharingManager.IsScoreSendInProgress;
            }

            public void Reset() { }
            
            public object Current { get; private set; }
            #endregion
        }
        
        /// <summary>
        /// Waits on the achievement flag; each achievement send uses it first to wait for any
        /// report still in flight.
        /// </summary>
        private class WaitAchievementSend : IEnumerator
        {
            private GoogleSocialSharingManager _googleSocialSharingManager;

            public WaitAchievementSend(GoogleSocialSharingManager googleSocialSharingManager)
            {
                _googleSocialSharingManager = googleSocialSharingManager;
            }

            #region IEnumerator
            public bool MoveNext()
            {
                return _googleSocialSharingManager != null && _googleSocialSharingManager.IsAchievmentSendInProgress;
            }

            public void Reset() { }
            
            public object Current { get; private set; }
            #endregion
        }

        protected bool IsInitInProgress { get; private set; }
        protected bool IsScoreSendInProgress { get; private set; }
        protected bool IsAchievmentSendInProgress { get; private set; }

        /// <summary>
        /// This is not an iterator, so the init check throws at the call itself. The returned
        /// waiter ends when the callback fires, whether or not the report succeeded.
        /// </summary>
        public IEnumerator PostScore(int score)
        {
            if (IsInit == false)
                throw new AccessViolationException("GoogleSocialSharingManager is not init");

            IsScoreSendInProgress = true;
            Social.ReportScore(score, DefaultLeaderBoard,
                success => { IsScoreSendInProgress = false; });

            return new WaitScoreSend(this);
        }

        /// <summary>
        /// This is an iterator, so nothing runs, not even the init check, until a coroutine first
        /// advances it.
        /// </summary>
        public IEnumerator PostAchievement(Achievment achievement)
        {
            Debug.Log($"Achievment -> post {achievement}");
            if (IsInit == false)
                throw new AccessViolationException("GoogleSocialSharingManager is not init");

            // Stops when AddOpenedAchievment returns false. Otherwise the achievement is recorded
            // as not sent before reporting, so a failed report leaves it listed for
            // PostNotSendAchievement.
            if (Preferences.AddOpenedAchievment(achievement) == false) yield break;
            Preferences.AddNotSendOpenedAchievment(achievement);

            Debug.Log($"Achievment -> post wait send other");
            yield return new WaitAchievementSend(this);
            Debug.Log($"Achievment -> waited");

            IsAchievmentSendInProgress = true;
            Debug.Log($"Achievment -> start post {achievement.GetGooglePlayId()}");
            // Reports full progress (100) to unlock the achievement; only a successful callback
            // removes it from the not-sent list.
            PlayGamesPlatform.Instance.ReportProgress(achievement.GetGooglePlayId(),100f, b => {
                Debug.Log($"Achievment -> posted {achievement.ToString()} with result {b}");
                if (b)
                {
                    Preferences.RemoveNotSendAchievemt(achievement);
                }
                
                IsAchievmentSendInProgress = false;
            });

            yield return new WaitAchievementSend(this);
        }

        /// <summary>
        /// Resends a stored achievement without the init or opened checks, using the same wait,
        /// report and wait steps.
        /// </summary>
        public IEnumerator PostNotSendAchievement(Achievment achievement)
        {
            Debug.Log($"Achievment -> post not send {achievement}" );
            yield return new WaitAchievementSend(this);
            Debug.Log($"Achievment -> wait send" );
            IsAchievmentSendInProgress = true;
            PlayGamesPlatform.Instance.ReportProgress(achievement.GetGooglePlayId(),100f, b => {
                Debug.Log($"Achievment -> {achievement.ToString()} sended with result {b}");
                if (b)
                {
                    Preferences.RemoveNotSendAchievemt(achievement);
                }
                
                IsAchievmentSendInProgress = false;
            });

            yield return new WaitAchievementSend(this);
        }

        private const string DefaultLeaderBoard = "YOUR_LEADERBOARD_ID";

        /// <summary>
        /// Answers from the cache when it has entries; otherwise it loads directly. Coroutines run
        /// on the first MonoBehaviour found on the main camera's GameObject.
        /// </summary>
        public IEnumerator LoadUserAllUserCoresProfiles(
            Action<List<SocialSharingUserScoreProfile>> callBackAction)
        {
            var rootMonoBeh = Camera.main.gameObject.GetComponent<MonoBehaviour>();
                
            // After the first call, an empty cache is polled each frame for up to LoadingTimeOut
            // (3 seconds by default) in case a refresh fills it. The very first call skips this
            // wait.
            if (_sharingUserScoreProfilesCached.Any() == false && IsFirstLoad == false)
            {
                var loadStartTime = DateTime.Now;
                while (DateTime.Now < loadStartTime + LoadingTimeOut && 
                       _sharingUserScoreProfilesCached.Any() == false)
                    yield return new WaitForEndOfFrame();
            }
            
            IsFirstLoad = false;
            // A previous background refresh is stopped before any new load starts.
            if (_refreshRoutine != null) rootMonoBeh.StopCoroutine(_refreshRoutine);

            if (_sharingUserScoreProfilesCached.Any())
            {
                if (callBackAction != null)
                {
                    // Passes a copy, so changes the caller makes do not touch the cache.
                    callBackAction.Invoke(_sharingUserScoreProfilesCached.ToList());
                }

                // The refresh only updates the cache, and its callback does nothing, so the caller
                // sees the new data on its next request.
                _refreshRoutine = rootMonoBeh.StartCoroutine(LoadUserAllUserCoresProfilesWithoutCache(resultList => { }));
                yield break;
            }

            yield return rootMonoBeh.StartCoroutine(LoadUserAllUserCoresProfilesWithoutCache(callBackAction));
        }

        private List<SocialSharingUserScoreProfile> _sharingUserScoreProfilesCached = new List<SocialSharingUserScoreProfile>();
        private Coroutine _refreshRoutine;
        /// <summary>
        /// Static, so the first call skips the wait only once per process, not once per manager.
        /// </summary>
        private static bool IsFirstLoad = true;
        
        /// <summary>
        /// Loads the scores, then the players behind them. A stage that times out calls back with
        /// null and leaves the cache unchanged.
        /// </summary>
        private IEnumerator LoadUserAllUserCoresProfilesWithoutCache(
            Action<List<SocialSharingUserScoreProfile>> callBackAction)
        {
            var loadStartTime = DateTime.Now;
            
            #region Load Scores

            bool waitLoad = true;

            IScore[] scoreList = null;
            Social.LoadScores(DefaultLeaderBoard, scores =>
            {
                scoreList = scores;
                    
                waitLoad = false;
            });

            while (waitLoad)
            {
                if (DateTime.Now > loadStartTime + LoadingTimeOut)
                {
                    if (callBackAction != null)
                    {
                        callBackAction.Invoke(null);
                    }
                    yield break;
                }

                yield return new WaitForEndOfFrame();
            }

            // An empty leaderboard gives a list holding only the local player, or null when the
            // local user is not a PlayGamesLocalUser. The cache is not updated in this case.
            if (scoreList.Any() == false)
            {
                if (callBackAction != null)
                {
                    var loaclUser = PlayGamesPlatform.Instance.localUser as PlayGamesLocalUser;

                    List<SocialSharingUserScoreProfile> userList = null;
                    if (loaclUser != null)
                    {
                        userList = new List<SocialSharingUserScoreProfile> ();
                        userList.Add(GetLocalUserInfo(loaclUser));
                    }
                    callBackAction.Invoke(userList);
                }

                yield break;
            }

            #endregion

            #region Load Users

            waitLoad = true;
            // Restarting the timer gives the user load its own timeout, so the whole load can take
            // up to twice LoadingTimeOut.
            loadStartTime = DateTime.Now;

            var ids = scoreList.Select(score => score.userID);

            var curentUser = PlayGamesPlatform.Instance.localUser as PlayGamesLocalUser;

            Player[] profileList = null;
            PlayGamesPlatform.Instance.LoadUsersWitAvatarURL(ids.ToArray(), players =>
            {
                profileList = players;
                waitLoad = false;
            });
            
            while (waitLoad)
            {
                if (DateTime.Now > loadStartTime + LoadingTimeOut)
                {
                    if (callBackAction != null)
                    {
                        callBackAction.Invoke(null);
                    }
                    yield break;
                }

                yield return new WaitForEndOfFrame();
            }

            // Pairs each returned player with the score that has the same user id and drops
            // players without one; for example, 5 scores and 4 returned players give at most 4
            // profiles.
            var result =
                profileList.Select(userProfile =>
                    new
                    {
                        userProfile = userProfile,
                        score = scoreList.FirstOrDefault(score => score.userID == userProfile.id)
                    })
                .Where(a => a.score != null)
                .Select(a => new SocialSharingUserScoreProfile
                {
                    DateTime = a.score.date,
                    AvatarTexture2D = a.userProfile.image,
                    FormatedValue = a.score.formattedValue,
                    Id = a.userProfile.id,
                    IsFriend = a.userProfile.isFriend,
                    LeaderBoardId = a.score.leaderboardID,
                    NickName = a.userProfile.userName,
                    Rank = a.score.rank,
                    State = a.userProfile.state,
                    Value = a.score.value,
                    AvatarUrl = a.userProfile.AvatarURL,
                }).ToList();

            // Appends the local player when no loaded profile carries their id.
            if (result.All(profile => profile.Id != AccoundId) && curentUser != null)
            {
                var a = GetLocalUserInfo(curentUser);

                result.Add(a);
            }

            _sharingUserScoreProfilesCached = result;
            
            if (callBackAction != null)
            {
                callBackAction.Invoke(result);
            }
            #endregion
        }

        /// <summary>
        /// Builds the local player's entry from the platform profile and ScoreCounterComponent's
        /// high score, with the current time, rank 0 and an empty leaderboard id.
        /// </summary>
        private SocialSharingUserScoreProfile GetLocalUserInfo(PlayGamesLocalUser playGamesLocalUser)
        {
            return new SocialSharingUserScoreProfile
            {
                DateTime = DateTime.Now,
                AvatarTexture2D = playGamesLocalUser.image,
                FormatedValue = ScoreCounterComponent.Instance.HighScore.ToString(),
                Id = playGamesLocalUser.id,
                IsFriend = playGamesLocalUser.isFriend,
                LeaderBoardId = String.Empty,
                NickName = playGamesLocalUser.userName,
                Rank = 0,
                State = playGamesLocalUser.state,
                Value = ScoreCounterComponent.Instance.HighScore,
                AvatarUrl = playGamesLocalUser.AvatarURL,
            };
        }

        /// <summary>
        /// Holds the leaderboard UI callback, which is created on the first OpenLeaderBoard call
        /// and shared by every instance because it is static.
        /// </summary>
        static Action<UIStatus> tx;

        public void OpenLeaderBoard()
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(DefaultLeaderBoard, tx ?? (tx = (status) => Debug.Log($"GoogleSocialSharingManager show leader borad -> {status}")));
        }

        public void OpenAchievments()
        {
            Social.ShowAchievementsUI();
        }

        /// <summary>
        /// Clearing IsInit makes PostScore and PostAchievement throw until Init succeeds again.
        /// </summary>
        public void SignOut()
        {
                PlayGamesPlatform.Instance.SignOut();
            IsInit = false;
        }

        /// <summary>
        /// Runs at the call, not lazily: it activates the platform and starts sign-in, and the
        /// callback stores the result in IsInit and ends the returned WaitInit.
        /// </summary>
        public IEnumerator Init()
        {
            IsInitInProgress = true;

            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(success =>
            {
                IsInit = success;
                IsInitInProgress = false;
            });

            return new WaitInit(this);
        }

        public bool IsInit { get; private set; }

        /// <summary>
        /// Always throws.
        /// </summary>
        public void ResetAchievements()
        {
            throw new Exception("cant' reset achievements");
        }
        /// <summary>
        /// Always passes null to the callback without loading anything.
        /// </summary>
        public IEnumerator LoadUserAvatarUrl(string userId, Action<string> callBackAction)
        {
            if (callBackAction != null)
            {
                callBackAction.Invoke(null);
            }
            yield break;
        }
        public string AccoundId => Social.localUser.id;
    }
}
