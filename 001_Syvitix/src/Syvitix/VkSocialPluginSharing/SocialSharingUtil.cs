/*
 * Static facade that keeps one social sharing manager and forwards leaderboard, score,
 * achievement, avatar and account calls to it. Init must run first as a coroutine: it stores the
 * manager at once, starts the manager's own Init on a separate coroutine through CoroutineStarter,
 * and waits frame by frame until that finishes or three seconds pass. IsInit and ResetAchievements
 * quietly report or skip when there is no ready manager, while most other members throw
 * AccessViolationException when no manager was stored.
 */
using System;
using System.Collections;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Achievements;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Syvitix.VkSocialPluginSharing
{
    public class SocialSharingUtil
    {
        /// <summary>
        /// Caps how long Init waits; the manager's own init coroutine is not stopped when this runs
        /// out.
        /// </summary>
        private static readonly TimeSpan _initTimeout = TimeSpan.FromSeconds(3);
        private static ISocialSharingManager _socialSharingManager;

        public static ISocialSharingManager GetCurrentSocialSharingManagerInstance()
        {           
            // Builds a new GoogleSocialSharingManager on every call and stores nothing, so the
            // caller still has to pass the result to Init.
            return new GoogleSocialSharingManager();
        }

        public static void ResetAchievements()
        {
            if (!IsInit()) return;
            _socialSharingManager.ResetAchievements();
        }

        public static bool IsInit()
        {
            // A null manager counts as not initialised; otherwise readiness is whatever the
            // manager reports.
            if (_socialSharingManager == null) return false;
            return _socialSharingManager.IsInit;
        }
    
        public static IEnumerator Init(ISocialSharingManager sharingManager)
        {
            // Stored before the manager finishes its init, so the null checks below pass even if
            // the manager's init times out; IsInit is what tells readiness.
            _socialSharingManager = sharingManager;
            bool _waitInit = true;
            // The lambda closes over the local flag, so the wrapper coroutine clears it when the
            // manager's Init completes.
            Coroutine initRoutine = CoroutineStarter.StartCoroutine(_init(sharingManager, () => { _waitInit = false; }));
            DateTime startTime = DateTime.Now;
            // If the manager's init takes five seconds, this loop gives up after about three and
            // Init ends while the inner coroutine keeps running.
            while (_waitInit && DateTime.Now < startTime + _initTimeout)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    
        private static IEnumerator _init(ISocialSharingManager sharingManager, Action ended)
        {
            // Yielding the manager's enumerator makes Unity run it as a nested coroutine, so ended
            // fires only after it completes.
            yield return sharingManager.Init();
            ended();
        }

        public static IEnumerator LoadUserAllUserCoresProfiles(
            Action<System.Collections.Generic.List<SocialSharingUserScoreProfile>> callBackAction)
        {
            // This method is not an iterator, so the check and throw happen when it is called, not
            // when the returned enumerator is stepped.
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            return _socialSharingManager.LoadUserAllUserCoresProfiles(callBackAction);
        }
        public static IEnumerator LoadUserAvatarUrl(string userId, Action<string> callBackAction)
        {
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            return _socialSharingManager.LoadUserAvatarUrl(userId, callBackAction);
        }

        public static IEnumerator PostScore(int score)
        {
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            return _socialSharingManager.PostScore(score);
        }

        public static IEnumerator PostAchievement(Achievment achievement)
        {
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            return _socialSharingManager.PostAchievement(achievement);
        }

        public static IEnumerator PostNotSendAchievement(Achievment achievement)
        {
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            return _socialSharingManager.PostNotSendAchievement(achievement);
        }

        public static IEnumerator PostAllNotSendAchievents()
        {
            // Unlike the methods above, this one is an iterator, so the throw happens on its first
            // step, not at call time.
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            // ToArray copies the list first, so the loop walks a snapshot taken before any post
            // runs.
            foreach (Achievment achievement in Preferences.NotSendOpenedAchievmentList.ToArray())
            {
                yield return PostNotSendAchievement(achievement);
            }
        }
    
        public static void OpenLeaderBoard()
        {
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            _socialSharingManager.OpenLeaderBoard();
        }

        public static void SignOut()
        {
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            _socialSharingManager.SignOut();
        }

        public static string AccountId()
        {
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            return _socialSharingManager.AccoundId;
        }

        internal static void OpenAchievments()
        {
            if (_socialSharingManager == null)
            {
                throw new AccessViolationException("SocialSharingUtil is not init");
            }
            _socialSharingManager.OpenAchievments();
        }
    }
}
