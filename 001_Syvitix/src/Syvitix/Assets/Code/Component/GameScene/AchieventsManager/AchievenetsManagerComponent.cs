/*
 * Tracks gameplay streaks and counters and posts social achievements when thresholds are hit. Game
 * code calls the static methods, which all reach state through Instance; Instance is set in Start
 * and cleared in OnDestroy, so no call may come before Start or after destruction. Each unlock
 * starts two coroutines on the first MonoBehaviour found on Camera.main, so posting does not
 * depend on this object staying alive: one posts the achievement, the other posts any still unsent
 * ones. Counters are plain fields, so they restart with each new instance.
 */
using Syvitix.Assets.Code.Component.GameScene.Bonus;
using Syvitix.Assets.Code.Component.GameScene.Fly;
using Syvitix.Assets.Code.Component.SharedUi.Hearts;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Util.Achievements;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.VkSocialPluginSharing;
using UnityEngine;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.GameScene.AchieventsManager
{
    public class AchievenetsManagerComponent : MonoBehaviour
    {
        public static AchievenetsManagerComponent Instance { get; private set; }


        /// <summary>
        /// Counts flies eaten while down to one heart; HeartRecover resets it.
        /// </summary>
        private int _eatedWithOnHealthFly = 0;
        /// <summary>
        /// Counts flies eaten since the hero last reached a wall; OnHeroOnWall resets it.
        /// </summary>
        private int _eattedFlyInOneJump = 0;
        /// <summary>
        /// Null until the first fly, so the first fly of a session always resets the Big streak.
        /// </summary>
        private FlyName? _lastEatedFlyName = null;
        private int _eatedGoldenFlyInrow = 0;

        /// <summary>
        /// Tag of the previous PlayerTouch call; null before the first touch.
        /// </summary>
        private string lastTouchGameObjectTag;
        private int JumpWithOutTouchCount = 0;

        private int FlyEatWithoutOtherThouch = 0;

        private int _takedBonusCount = 0;

        private int _heartRecoveredCount = 0;

        private int _iceBallSmashCount = 0;

        private void Start()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        public static void EatFly(FlyName flyName)
        {
            ScoreCounterComponent.Instance.IncEatedFlyCount(1);

            // Play with no loos
            if (HeartsContainerComponent.Instance.Hearts == 1 &&
                Instance._eatedWithOnHealthFly < 31)
            {
                // Counts only while hearts are exactly 1, and the unlock condition is 30 such
                // flies.
                Instance._eatedWithOnHealthFly++;
                if (Instance._eatedWithOnHealthFly >= 30)
                {
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Berzerk));
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                }

            }

            // Play hungry
            Instance._eattedFlyInOneJump++;
            // Equality makes the post happen once per jump, on the fourth fly before touching a
            // wall.
            if (Instance._eattedFlyInOneJump == 4)
            {
                Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Hunter));
                Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
            }

            // Play foodie
            if (Instance._lastEatedFlyName == FlyName.Big &&
                Instance._lastEatedFlyName != null && flyName == FlyName.Big)
            {
                // The counter rises only when this fly and the previous one are both Big. Big,
                // Big, Big, Big, Big gives 0, 1, 2, 3, 4, so the fifth Big in a row unlocks
                // Foodie, and any other fly resets the count to 0.
                Instance._eatedGoldenFlyInrow++;
                if (Instance._eatedGoldenFlyInrow == 4)
                {
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Foodie));
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                }
            }
            else
            {
                Instance._eatedGoldenFlyInrow = 0;
            }

            Instance._lastEatedFlyName = flyName;
        }

        public static void PlayerTouch(string gameObjectTag)
        {
            // Two wall or top-panel touches in a row mean a jump with no fly or other contact in
            // between.
            if ((Instance.lastTouchGameObjectTag == "TopPanel" ||
                Instance.lastTouchGameObjectTag == "Wall") &&
                (gameObjectTag == "TopPanel" ||
                gameObjectTag == "Wall"))
            {
                if (Instance.JumpWithOutTouchCount <= 51)
                {
                    Instance.JumpWithOutTouchCount++;

                    if (Instance.JumpWithOutTouchCount >= 50)
                    {
                        Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Hermit));
                        Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                    }
                }
            }
            else
            {
                if (gameObjectTag == "Fly")
                {
                    if (Instance.FlyEatWithoutOtherThouch <= 50)
                    {
                        // Post-increment compares the old value, so the unlock fires when the
                        // streak goes from 49 to 50, on the fiftieth consecutive fly touch.
                        if (Instance.FlyEatWithoutOtherThouch++ == 49)
                        {
                            Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Untouchable));
                            Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                        }
                    }
                }
                else
                {
                    // Touching anything other than a fly breaks the fly streak, though
                    // wall-to-wall touches take the branch above and leave it alone.
                    Instance.FlyEatWithoutOtherThouch = 0;
                }

                Instance.JumpWithOutTouchCount = 0;
            }

            Instance.lastTouchGameObjectTag = gameObjectTag;

        }

        public static void GetABonus(BonusType bonusType)
        {
            // Counts every bonus regardless of type, and the equality check posts Collector once,
            // on the sixteenth pickup.
            if (Instance._takedBonusCount <= 16)
            {
                Instance._takedBonusCount++;

                if (Instance._takedBonusCount == 16)
                {
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Collector));
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                }
            }
        }

        public static void HeartRecover()
        {
            // Regaining a heart ends the one-heart streak used for Berzerk.
            Instance._eatedWithOnHealthFly = 0;

            // Capped at 7, so Doctor posts once, when the seventh recovery lands.
            if (Instance._heartRecoveredCount < 7)
            {
                Instance._heartRecoveredCount++;

                if (Instance._heartRecoveredCount >= 7)
                {
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Doctor));
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                }
            }
        }

        public static void SmashIceBall()
        {
            // Smasher posts once, on the fiftieth smash.
            if (Instance._iceBallSmashCount <= 50)
            {
                Instance._iceBallSmashCount++;

                if (Instance._iceBallSmashCount == 50)
                {
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Smasher));
                    Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
                }
            }
        }

        public static void OnHeroOnWall()
        {
            Instance._eattedFlyInOneJump = 0;
        }

        public static void OnHeroDie()
        {
            // Uses the stored DieCount rather than a session counter, so the unlock fires only on
            // a call made while that value is exactly 100.
            if (PreferencesUtil.Preferences.DieCount == 100)
            {
                Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAchievement(Achievment.Undead));
                Camera.main.GetComponent<MonoBehaviour>().StartCoroutine(SocialSharingUtil.PostAllNotSendAchievents());
            }
        }
    }
}
