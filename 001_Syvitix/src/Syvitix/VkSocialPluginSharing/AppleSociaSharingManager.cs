/*
 * Connects the game's social sharing interface to Unity's Social API on Apple platforms: sign-in,
 * reporting and loading leaderboard scores, and reporting achievements through a native plugin
 * call. Each long-running call sets an in-progress flag, starts the platform request, and returns
 * one of the nested wait enumerators, which a coroutine steps until the platform callback clears
 * that flag. Init must succeed before PostScore or PostAchievement, which throw otherwise.
 * Achievement posting also updates the preferences store, which records opened achievements and
 * tracks the ones not yet sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Util.Achievements;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.VkSocialPluginSharing
{
    public class AppleSociaSharingManager : ISocialSharingManager
    {
        /// <summary>
        /// The one leaderboard id used both for reporting scores and for loading the score list.
        /// </summary>
        private const string DefaultLeaderBoard = "grp.grp.mainsuperstickyjumpnew";

        /// <summary>
        /// Limit for each of the two loading phases in LoadUserAllUserCoresProfiles; the clock
        /// restarts between them, so a full load can take up to about twice this.
        /// </summary>
        public TimeSpan LoadingTimeOut = TimeSpan.FromSeconds (3);

        #region Implementation of ISocialSharingManager

        protected bool IsInitInProgress { get; private set; }

        protected bool IsScoreSendInProgress { get; private set; }

        /// <summary>
        /// Returns a WaitScoreSend that keeps the coroutine waiting until ReportScore's callback
        /// clears IsScoreSendInProgress, whether or not the report succeeded.
        /// </summary>
        public IEnumerator PostScore (int score)
        {
            if (!IsInit)
                throw new AccessViolationException ("GoogleSocialSharingManager is not init");
            IsScoreSendInProgress = true;

            Social.ReportScore (score, DefaultLeaderBoard, success => IsScoreSendInProgress = false);
            return new WaitScoreSend(this);
        }

        public IEnumerator PostAchievement (Achievment achievement)
        {
            Debug.Log ($"Achievment -> post {achievement}");
            if (!IsInit)
                throw new AccessViolationException ("GoogleSocialSharingManager is not init");

            // When the preferences store reports it did not add the achievement, the coroutine
            // ends without reporting anything.
            if (!PreferencesUtil.Preferences.AddOpenedAchievment (achievement))
                yield break;

            Debug.Log ($"Achievment -> post wait send other");
            yield return new WaitAchievementSend(this);
            
            Debug.Log ($"Achievment -> waited");
            // _ReportAchievement gives no callback, so the flag is set and cleared around the
            // synchronous call within one coroutine step; progress 100 reports the achievement as
            // fully complete.
            IsAchievmentSendInProgress = true;
            Debug.Log ($"Achievment -> start post {achievement.GetAppleGamesId ()}");
            _ReportAchievement (achievement.GetAppleGamesId (), 100);
            PreferencesUtil.Preferences.RemoveNotSendAchievemt (achievement);
            IsAchievmentSendInProgress = false;

            yield return new WaitAchievementSend(this);
        }

        /// <summary>
        /// Resolved against a native function linked into the iOS app, following Unity's __Internal
        /// convention.
        /// </summary>
        [DllImport ("__Internal")]
        public static extern void _ReportAchievement (string achievementID, float progress);

        /// <summary>
        /// Loads leaderboard scores, then the profiles of those users, and passes the callback a
        /// merged list; if either phase times out, the callback gets null instead. Every path
        /// invokes the callback at most once.
        /// </summary>
        public IEnumerator LoadUserAllUserCoresProfiles (Action<List<SocialSharingUserScoreProfile>> callBackAction)
        {
            var loadStartTime = DateTime.Now;
            var waitLoad = true;
            IScore[] scoreList = null;

            Social.LoadScores (DefaultLeaderBoard,
                (IScore[] scores) =>
                {
                    scoreList = scores;
                    waitLoad = false;
                });

            // Polls once per frame until the LoadScores callback clears waitLoad. For example,
            // with the 3 s limit a reply at 1 s ends the loop, but no reply by 3 s ends the
            // coroutine.
            while (waitLoad)
            {
                if (DateTime.Now > loadStartTime + LoadingTimeOut)
                {
                    callBackAction?.Invoke (null);
                    yield break;
                }

                yield return new WaitForEndOfFrame ();
            }

            // Resets the flag and the clock so the user-loading phase gets its own full timeout.
            waitLoad = true;
            loadStartTime = DateTime.Now;

            var ids = scoreList.Select (score => score.userID).ToArray ();

            var curentUser = Social.localUser;
            IUserProfile[] profileList = null;

            Social.LoadUsers (ids,
                profiles =>
                {
                    profileList = profiles;
                    waitLoad = false;
                });
            while (waitLoad)
            {
                if (DateTime.Now > loadStartTime + LoadingTimeOut)
                {
                    callBackAction?.Invoke (null);
                    yield break;
                }

                yield return new WaitForEndOfFrame ();
            }

            // Pairs each loaded profile with the first score carrying its user id. Profiles with
            // no matching score are dropped, and the list keeps profileList's order.
            var result = profileList
                .Select (userProfile => new {userProfile, scoreCurrent = scoreList.FirstOrDefault (score => score.userID == userProfile.id)})
                .Where (a => a.scoreCurrent != null)
                .Select (a => new SocialSharingUserScoreProfile
                {
                    DateTime = a.scoreCurrent.date,
                    AvatarTexture2D = a.userProfile.image,
                    FormatedValue = a.scoreCurrent.formattedValue,
                    Id = a.userProfile.id,
                    IsFriend = a.userProfile.isFriend,
                    LeaderBoardId = a.scoreCurrent.leaderboardID,
                    NickName = a.userProfile.userName,
                    Rank = a.scoreCurrent.rank,
                    State = a.userProfile.state,
                    Value = a.scoreCurrent.value
                }).ToList ();

            // If the local user is not in the loaded list, an entry is added from the stored high
            // score, with rank 0, an empty leaderboard id and the current time as its date.
            if (result.All(profile => profile.Id != AccoundId) && curentUser != null)
            {
                var profile = new SocialSharingUserScoreProfile
                {
                    DateTime = DateTime.Now,
                    AvatarTexture2D = curentUser.image,
                    FormatedValue = ScoreCounterComponent.Instance.HighScore.ToString(),
                    Id = curentUser.id,
                    IsFriend = curentUser.isFriend,
                    LeaderBoardId = string.Empty,
                    NickName = curentUser.userName,
                    Rank = 0,
                    State = curentUser.state,
                    Value = ScoreCounterComponent.Instance.HighScore

                };
                result.Add (profile);
            }
            callBackAction?.Invoke (result);
        }

        /// <summary>
        /// Same send sequence as PostAchievement, but without its IsInit check or its
        /// AddOpenedAchievment step; it still removes the achievement from the unsent list.
        /// </summary>
        public IEnumerator PostNotSendAchievement (Achievment achievement)
        {
            Debug.Log ($"Achievment -> post not send {achievement}");
            yield return new WaitAchievementSend(this);

            Debug.Log ($"Achievment -> wait send");
            IsAchievmentSendInProgress = true;
            _ReportAchievement (achievement.GetAppleGamesId (), 100);
            PreferencesUtil.Preferences.RemoveNotSendAchievemt (achievement);
            IsAchievmentSendInProgress = false;

            yield return new WaitAchievementSend(this);
        }

        public void OpenLeaderBoard ()
        {
            Social.ShowLeaderboardUI ();
        }

        public void OpenAchievments ()
        {
            Social.ShowAchievementsUI ();
        }

        public void SignOut ()
        {
            // Sign-out is not supported here; the call only logs an error.
            Debug.LogError ($"can't sign out");
        }

        public IEnumerator Init ()
        {
            IsInitInProgress = true;
            // IsInit takes the authentication result, so a failed sign-in leaves it false and
            // later posts keep throwing.
            Social.localUser.Authenticate (success =>
            {
                IsInit = success;
                IsInitInProgress = false;
            });
            return new WaitInit(this);
        }

        public bool IsInit { get; private set; }

        public void ResetAchievements ()
        {
            Debug.Log ($"Achievment -> start reset ");
            // Only logs the boolean result of the reset.
            GameCenterPlatform.ResetAllAchievements (b =>
                Debug.Log ($"Achievment -> reset result: {b}"));
        }

        /// <summary>
        /// This implementation provides no avatar URL; the callback receives null immediately.
        /// </summary>
        public IEnumerator LoadUserAvatarUrl (string userId, Action<string> callBackAction)
        {
            callBackAction.Invoke (null);
            yield break;
        }

        /// <summary>
        /// Read on every access; LoadUserAllUserCoresProfiles compares it with the loaded profile
        /// ids.
        /// </summary>
        public string AccoundId => Social.localUser.id;

        #endregion

        protected bool IsAchievmentSendInProgress { get; private set; }

        /// <summary>
        /// Unity steps this enumerator once per frame while MoveNext returns true. Current stays
        /// null, so each step only waits a frame, and Reset does nothing. A null manager ends the
        /// wait at once.
        /// </summary>
        private class WaitInit : IEnumerator
        {
            private readonly AppleSociaSharingManager _socialSharingManager;

            public WaitInit (AppleSociaSharingManager socialSharingManager)
            {
                _socialSharingManager = socialSharingManager;
            }

            #region Implementation of IEnumerator

            public bool MoveNext ()
            {
                if (_socialSharingManager == null) return false;
                return _socialSharingManager.IsInitInProgress;
            }

            public void Reset ()
            {
            }

            public object Current { get; private set; }

            #endregion
        }

        /// <summary>
        /// Stays pending while IsAchievmentSendInProgress is set. The flag is cleared in the same
        /// step that sets it, so a wait normally ends on its first check.
        /// </summary>
        private class WaitAchievementSend : IEnumerator
        {
            private readonly AppleSociaSharingManager _socialSharingManager;

            public WaitAchievementSend (AppleSociaSharingManager SocialSharingManager)
            {
                _socialSharingManager = SocialSharingManager;
            }

            #region Implementation of IEnumerator

            public bool MoveNext ()
            {
                if (_socialSharingManager == null) return false;
                return _socialSharingManager.IsAchievmentSendInProgress;
            }

            public void Reset ()
            {
            }

            public object Current { get; private set; }

            #endregion
        }

        /// <summary>
        /// Stays pending until the ReportScore callback clears IsScoreSendInProgress.
        /// </summary>
        private class WaitScoreSend : IEnumerator
        {
            private readonly AppleSociaSharingManager _socialSharingManager;

            public WaitScoreSend (AppleSociaSharingManager SocialSharingManager)
            {
                _socialSharingManager = SocialSharingManager;
            }

            #region Implementation of IEnumerator

            public bool MoveNext ()
            {
                if (_socialSharingManager == null) return false;
                return _socialSharingManager.IsScoreSendInProgress;
            }

            public void Reset ()
            {
            }

            public object Current { get; private set; }

            #endregion
        }

    }
}
