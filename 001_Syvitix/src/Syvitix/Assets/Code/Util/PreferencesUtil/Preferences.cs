/*
 * Static store for the game's saved settings and progress. Each value lives in a
 * PreferencesElement or PreferencesListEnum built with a string key, and public static properties
 * and add/remove helpers read and write it. Load has the listed elements load, setters write
 * through each element's Value, and Save flushes PlayerPrefs to disk. The egg and hero-restoring
 * completion setters also forward the new time to NotificationManager.Instance so notifications
 * follow the stored value. The wall-scroll flag skips the element types and uses PlayerPrefs
 * directly behind a lazily filled nullable cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Util.Purchase;
using Syvitix.Assets.Code.Component.GameScene.TutorialManager;
using Syvitix.Assets.Code.Component.MainScene.TutorialShared;
using Syvitix.Assets.Code.Util.Achievements;
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;

namespace Syvitix.Assets.Code.Util.PreferencesUtil
{
    public static class Preferences
    {
        #region PreferencesElements

        private static readonly PreferencesElement<int> PreferencesJoinOurGroupTryCount = new PreferencesElement<int>("PreferencesJoinOurGroupTryCount_v1");

        private static readonly PreferencesElement<int> PreferencesRateUsTryCount = new PreferencesElement<int>("PreferencesRateUsTryCount");

        private static readonly PreferencesElement<int> PreferencesChartboostCRCTryCount = new PreferencesElement<int>("PreferencesPreferencesChartboostCRCTryCount");

        private static readonly PreferencesElement<int> PreferencesFreeGiftNumber = new PreferencesElement<int>("PreferencesFreeGiftNumber");

        /// <summary>
        /// Built with string.Empty, the case that NotificationProviderAbstract.Load treats as no
        /// saved notifications, answering with an empty dictionary.
        /// </summary>
        private static readonly PreferencesElement<string> PreferencesNotificationsData = new PreferencesElement<string>("NotificationsData", string.Empty);

        private static readonly PreferencesElement<int> PreferencesLastADSIndex = new PreferencesElement<int>("PreferencesLastADSIndex", -1);

        private static readonly PreferencesElement<DateTime> PreferencesNextGrabFreeGiftTime = new PreferencesElement<DateTime>("PrefferencesLastGrabFreeGiftTime");

        private static readonly PreferencesElement<DateTime> PreferencesLastX2ADSTime = new PreferencesElement<DateTime>("PreferencesLastX2ADSTime");

        /// <summary>
        /// Built with DateTime.MaxValue, the value that NotificationManager.UpdateNotification
        /// treats as nothing pending. Assigning it through EggCompleteDateTime removes the
        /// EggCommplete notification.
        /// </summary>
        private static readonly PreferencesElement<DateTime> PreferencesEggCompleteTime = new PreferencesElement<DateTime>("PreferencesEggCompleteTime", DateTime.MaxValue);

        private static readonly PreferencesListEnum<HeroName> PreferencesEggParentsHeroes = new PreferencesListEnum<HeroName>("PreferencesEggParentsHeroes", false, true);

        private static readonly PreferencesElement<int> PreferencesRestoringADSForceCount = new PreferencesElement<int>("RestoringADSForceCount");

        private static readonly PreferencesElement<DateTime> PreferencesLastRestoringADSForce = new PreferencesElement<DateTime>("LastRestoringADSForce");

        /// <summary>
        /// Follows the same MaxValue convention as the egg time, tied to the HeroesRestored
        /// notification through HeroRestoringCompleteDateTime.
        /// </summary>
        private static readonly PreferencesElement<DateTime> PreferencesRestoringCompleteTime = new PreferencesElement<DateTime>("RestoringCompleteDate", DateTime.MaxValue);

        private static readonly PreferencesListEnum<HeroName> PreferencesRestoringHeroes = new PreferencesListEnum<HeroName>("RestoringHeroes", false, true);

        private static readonly PreferencesElement<int> PreferencesAllScore = new PreferencesElement<int>("AllScoreKey_v_3");

        private static readonly PreferencesElement<int> PreferencesDieCount = new PreferencesElement<int>("DieCountKey");

        private static readonly PreferencesElement<int> PreferencesHighScore = new PreferencesElement<int>("HighScoreKey_v_4");

        private static readonly PreferencesElement<int> PreferencesTotalScore = new PreferencesElement<int>("TotalScoreKey", DifficultiesUtil.GetDefaultFliesCount());

        private static readonly PreferencesElement<HeroName> PreferencesCurrentHeroName = new PreferencesElement<HeroName>("CurrentHeroNameKey_v2", HeroName.Sticky);

        private static readonly PreferencesElement<int> PreferencesAvailebleStickyBalls = new PreferencesElement<int>("AvailebleStickyBallsKey", DifficultiesUtil.GetNewSticikybBallsCount());

        /// <summary>
        /// Holds the heroes added with AddOpenedHero; purchased heroes are merged in only when
        /// OpenedHeroes is read.
        /// </summary>
        private static readonly PreferencesListEnum<HeroName> PreferencesOpenedHeroes = new PreferencesListEnum<HeroName>("OpenedHero_v2", true);

        private static readonly PreferencesElement<float> PreferencesMusicVolume = new PreferencesElement<float>("MusicVolumeKey", 1.0f);

        private static readonly PreferencesElement<float> PreferencesEffectsVolume = new PreferencesElement<float>("EffectsVolumeKey", 1.0f);

        private static readonly PreferencesListEnum<TutorialInGame> PreferencesCompleteTutorialInGame = new PreferencesListEnum<TutorialInGame>("TutorialInGameKey_");

        private static readonly PreferencesListEnum<TutorialSharedName> PreferencesTutorialSharedNameList = new PreferencesListEnum<TutorialSharedName>("TutorialSharedKey_");

        private static readonly PreferencesListEnum<Achievment> PreferencesOpenedAchievments = new PreferencesListEnum<Achievment>("OpenedAchievmentsKey_");

        /// <summary>
        /// Filled by AddNotSendOpenedAchievment and emptied one entry at a time by
        /// RemoveNotSendAchievemt.
        /// </summary>
        private static readonly PreferencesListEnum<Achievment> PreferencesNotSendOpenedAchievments = new PreferencesListEnum<Achievment>("NotSendOpenedAchievmentsKey_");

        /// <summary>
        /// Also built with MaxValue, but unlike the egg and restoring times, its setter does not
        /// notify NotificationManager.
        /// </summary>
        private static readonly PreferencesElement<DateTime> PreferencesLastStickyBallRestoreDate = new PreferencesElement<DateTime>("LastStickyBallRestoreDateTimeKey2", DateTime.MaxValue);

        #endregion

        #region Actions

        public static System.Action<int> OnHigthScoreChange;

        public static System.Action<int> OnTotalScroeSchange;

        public static System.Action<int> OnAllScroeSchange;

        #endregion


        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value><c>true</c> if this instance is read only; otherwise, <c>false</c>.</value>
        public static bool IsReadOnly { get; private set; }

        #region Share

        /// <summary>
        /// Like the other plain properties here, get and set go straight to the element's Value.
        /// This property adds no validation or change event of its own, so any int, including a
        /// negative one, is passed through.
        /// </summary>
        public static int JoinOurGroupTryCount
        {
            get { return PreferencesJoinOurGroupTryCount.Value; }
            set { PreferencesJoinOurGroupTryCount.Value = value; }
        }

        public static int RateUsTryCount
        {
            get { return PreferencesRateUsTryCount.Value; }
            set { PreferencesRateUsTryCount.Value = value; }
        }

        public static int ChartboostCRCTryCount
        {
            get { return PreferencesChartboostCRCTryCount.Value; }
            set { PreferencesChartboostCRCTryCount.Value = value; }
        }

        public static int FreeGiftNumber
        {
            get { return PreferencesFreeGiftNumber.Value; }
            set { PreferencesFreeGiftNumber.Value = value; }
        }

        /// <summary>
        /// Holds the JSON that NotificationProviderAbstract.Save writes on each pause and that its
        /// Load parses on start. Putting text here that isn't valid JSON would make that Load throw
        /// when Newtonsoft parses it.
        /// </summary>
        public static string NotificationsData
        {
            get { return PreferencesNotificationsData.Value; }
            set { PreferencesNotificationsData.Value = value; }
        }

        public static int LastADSIndex
        {
            get { return PreferencesLastADSIndex.Value; }
            set { PreferencesLastADSIndex.Value = value; }
        }

        public static DateTime NextGrabFreeGiftTime
        {
            get { return PreferencesNextGrabFreeGiftTime.Value; }
            set { PreferencesNextGrabFreeGiftTime.Value = value; }
        }

        public static DateTime LastX2ADSTime
        {
            get { return PreferencesLastX2ADSTime.Value; }
            set { PreferencesLastX2ADSTime.Value = value; }
        }

        public static DateTime EggCompleteDateTime
        {
            get { return PreferencesEggCompleteTime.Value; }
            // Notifies before storing, so NotificationManager's Awake must already have run, since
            // Instance is null until then. A time two hours ahead schedules the type's repeats and
            // DateTime.MaxValue removes them. A past time is stored, but the existing schedule is
            // left as it was.
            set {
                NotificationManager.Instance.UpdateNotification(NotificationType.EggCommplete, value);
                PreferencesEggCompleteTime.Value = value; }
        }

        public static List<HeroName> EggParentsHeroesList
        {
            get { return PreferencesEggParentsHeroes.Elements; }
        }

        public static void AddEggParentsHeroe(HeroName heroName)
        {
            PreferencesEggParentsHeroes.Add(heroName);
        }

        public static void RemoveEggParentsHeroes()
        {
            PreferencesEggParentsHeroes.RemoveAll();
        }

        public static int RestoringADSForceCount
        {
            get { return PreferencesRestoringADSForceCount.Value; }
            set { PreferencesRestoringADSForceCount.Value = value; }
        }

        public static DateTime LastRestoringAdsForceDateTime
        {
            get { return PreferencesLastRestoringADSForce.Value; }
            set { PreferencesLastRestoringADSForce.Value = value; }
        }

        public static DateTime HeroRestoringCompleteDateTime
        {
            get { return PreferencesRestoringCompleteTime.Value; }
            // Same contract as EggCompleteDateTime, for the HeroesRestored notification.
            set { NotificationManager.Instance.UpdateNotification(NotificationType.HeroesRestored, value);
                PreferencesRestoringCompleteTime.Value = value; }
        }

        public static List<HeroName> RestoringHeroNameList
        {
            get { return PreferencesRestoringHeroes.Elements; }
        }

        public static void AddRestoringHeroe(HeroName heroName)
        {
            PreferencesRestoringHeroes.Add(heroName);
        }

        public static void RemoveRestoringHeroes()
        {
            PreferencesRestoringHeroes.RemoveAll();
        }

        /// <summary>
        /// Gets or sets the total all score count.
        /// </summary>
        /// <value>All score.</value>
        public static int AllScore
        {
            get { return PreferencesAllScore.Value; }
            set { PreferencesAllScore.Value = value; }
        }

        /// <summary>
        /// Gets or sets the die count.
        /// </summary>
        /// <value>The die count.</value>
        public static int DieCount
        {
            get { return PreferencesDieCount.Value; }
            set { PreferencesDieCount.Value = value; }
        }

        /// <summary>
        /// Gets or sets the high score count.
        /// </summary>
        /// <value>The high score.</value>
        public static int HighScore
        {
            get { return PreferencesHighScore.Value; }
            set { PreferencesHighScore.Value = value; }
        }

        /// <summary>
        /// Gets or sets the total score count.
        /// </summary>
        /// <value>The total score.</value>
        public static int TotalScore
        {
            get { return PreferencesTotalScore.Value; }
            set { PreferencesTotalScore.Value = value; }
        }

        /// <summary>
        /// Gets or sets the name of the current hero.
        /// </summary>
        /// <value>The name of the current hero.</value>
        public static HeroName CurrentHeroName
        {
            get { return PreferencesCurrentHeroName.Value; }
            set { PreferencesCurrentHeroName.Value = value; }
        }

        /// <summary>
        /// Gets or sets the hero available sticky balls.
        /// </summary>
        /// <value>The hero available sticky balls.</value>
        public static int AvailebleStickyBalls
        {
            get { return PreferencesAvailebleStickyBalls.Value; }
            set { PreferencesAvailebleStickyBalls.Value = value; }
        }

        /// <summary>
        /// Gets the opened hero list.
        /// </summary>
        /// <value>The opened heroes list.</value>
        public static List<HeroName> OpenedHeroes
        {
            get
            {
                // Merges stored and purchased heroes. Distinct keeps the first occurrence, so
                // Sticky stored and also bought appears once. ToList builds a new list on every
                // read, so adding to the returned list stores nothing; use AddOpenedHero instead.
                return PreferencesOpenedHeroes.Elements.Concat(PurchaseUtil.GetBuyedHeroes()).Distinct().ToList();
            }
        }

        /// <summary>
        /// Adds the opened hero.
        /// </summary>
        /// <param name="heroName">HeroeName.</param>
        public static void AddOpenedHero(HeroName heroName)
        {
            // Purchased heroes need not be added here, because OpenedHeroes merges them in on
            // read.
            PreferencesOpenedHeroes.Add(heroName);
        }

        #endregion
        #region Load/Save

        /// <summary>
        /// Loads the listed elements, plus the two volumes through LoadVolume and the wall-scroll
        /// flag. NotificationsData is among them, and NotificationProviderAbstract.Load reads it
        /// when NotificationManager starts its providers.
        /// </summary>
        public static void Load()
        {
            PreferencesCurrentHeroName.Load();
            PreferencesOpenedHeroes.Load();
            LoadVolume();
            PreferencesCompleteTutorialInGame.Load();
            PreferencesTutorialSharedNameList.Load();
            PreferencesOpenedAchievments.Load();
            PreferencesNotSendOpenedAchievments.Load();
            LoadIsWallScrollEnable();
            PreferencesAvailebleStickyBalls.Load();
            PreferencesLastStickyBallRestoreDate.Load();
            PreferencesRestoringHeroes.Load();
            PreferencesRestoringCompleteTime.Load();
            PreferencesLastRestoringADSForce.Load();
            PreferencesEggParentsHeroes.Load();
            PreferencesEggCompleteTime.Load();
            PreferencesNextGrabFreeGiftTime.Load();
            PreferencesLastADSIndex.Load();
            PreferencesNotificationsData.Load();
            PreferencesFreeGiftNumber.Load();
            PreferencesChartboostCRCTryCount.Load();
            PreferencesRateUsTryCount.Load();
            PreferencesJoinOurGroupTryCount.Load();
        }

        public static void DeleteAll()
        {
            // Removes every PlayerPrefs key, including the wall-scroll key written directly, and
            // sets IsReadOnly. _isWallScrollEnable keeps its cached value in memory, so
            // IsWallScrollEnable still returns it until Load runs again.
            PlayerPrefs.DeleteAll();
            IsReadOnly = true;
        }

        public static void Save()
        {
            // Flushes PlayerPrefs writes to disk. Without it, values set through PlayerPrefs, such
            // as the wall-scroll flag, persist only if Unity saves them on a normal quit.
            PlayerPrefs.Save();
        }

        #endregion
        #region Volume

        private static void LoadVolume()
        {
            PreferencesMusicVolume.Load();
            PreferencesEffectsVolume.Load();
        }

        /// <summary>
        /// Gets or sets the music volume.
        /// </summary>
        /// <value>The music volume.</value>
        public static float MusicVolume
        {
            // Both volumes are built with 1.0f, and this property does no clamping of its own.
            get { return PreferencesMusicVolume.Value; }
            set { PreferencesMusicVolume.Value = value; }
        }

        /// <summary>
        /// Gets or sets the effects volume.
        /// </summary>
        /// <value>The effects volume.</value>
        public static float EffectsVolume
        {
            get { return PreferencesEffectsVolume.Value; }
            set { PreferencesEffectsVolume.Value = value; }
        }

        #endregion
        #region Tutorial

        /// <summary>
        /// Gets completed tutorial's in game.
        /// </summary>
        /// <value>The completed tutorial in game.</value>
        public static List<TutorialInGame> CompletedTutorialInGame
        {
            get { return PreferencesCompleteTutorialInGame.Elements; }
        }

        /// <summary>
        /// Adds the complete tutorial in game.
        /// </summary>
        /// <param name="tutorialInGame">Tutorial in game.</param>
        public static void AddCompleteTutorialInGmae(TutorialInGame tutorialInGame)
        {
            // This overload is chosen by argument type: a TutorialInGame goes to this in-game
            // list, while a TutorialSharedName goes to the shared list below.
            PreferencesCompleteTutorialInGame.Add(tutorialInGame);
        }

        /// <summary>
        /// Gets the completed tutorial shared name list.
        /// </summary>
        /// <value>The compl3eted tutorial shared name list.</value>
        public static List<TutorialSharedName> CompletedTutorialSharedNameList
        {
            get { return PreferencesTutorialSharedNameList.Elements; }
        }

        /// <summary>
        /// Adds the complete tutorial in game.
        /// </summary>
        /// <param name="tutorialInGame">Tutorial in game.</param>
        public static void AddCompleteTutorialInGmae(TutorialSharedName tutorialInGame)
        {
            PreferencesTutorialSharedNameList.Add(tutorialInGame);
        }

        #endregion
        #region Achievments

        /// <summary>
        /// Gets the opened achievment list.
        /// </summary>
        /// <value>The opened achievment list.</value>
        public static List<Achievment> OpenedAchievmentList
        {
            get { return PreferencesOpenedAchievments.Elements; }
        }

        /// <summary>
        /// Adds the achievment.
        /// </summary>
        /// <returns>The achievment.</returns>
        /// <param name="achievment">Achievment.</param>
        public static bool AddOpenedAchievment(Achievment achievment)
        {
            // Only the first call for a given achievement adds it and returns true. Repeat calls
            // return false and change nothing, so callers can react once per unlock.
            if (PreferencesOpenedAchievments.Elements.Contains(achievment))
            {
                return false;
            }

            PreferencesOpenedAchievments.Add(achievment);
            return true;
        }

        /// <summary>
        /// Gets the not send opened achievment.
        /// </summary>
        /// <value>The not send opened achievment.</value>
        public static List<Achievment> NotSendOpenedAchievmentList
        {
            get { return PreferencesNotSendOpenedAchievments.Elements; }
        }

        /// <summary>
        /// Adds the not send opened achievment.
        /// </summary>
        /// <returns><c>true</c>, if not send opened achievment was added, <c>false</c> otherwise.</returns>
        /// <param name="achievment">Achievment.</param>
        public static bool AddNotSendOpenedAchievment(Achievment achievment)
        {
            // Follows the same first-add-only rule as AddOpenedAchievment, checked through
            // NotSendOpenedAchievmentList.
            if (NotSendOpenedAchievmentList.Contains(achievment))
            {
                return false;
            }

            PreferencesNotSendOpenedAchievments.Add(achievment);
            return true;
        }

        /// <summary>
        /// Removes the not send achievemt.
        /// </summary>
        /// <param name="achievment">Achievment.</param>
        public static void RemoveNotSendAchievemt(Achievment achievment)
        {
            // An absent achievement is ignored, so a second call for the same one has no effect.
            if (!PreferencesNotSendOpenedAchievments.Elements.Contains(achievment))
            {
                return;
            }

            PreferencesNotSendOpenedAchievments.Remove(achievment);
        }
        #endregion
        #region Is Enambled Wall Scroll Value

        /// <summary>
        /// Read and written directly with PlayerPrefs, stored as 1 for true and 0 for false.
        /// </summary>
        private const string IsWallScrollEnableKey = "IsWallScrollEnableKey_NEW";
        /// <summary>
        /// Null means the flag has not been read from PlayerPrefs yet.
        /// </summary>
        private static bool? _isWallScrollEnable;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is wall scroll enable.
        /// </summary>
        /// <value><c>true</c> if this instance is wall scroll enable; otherwise, <c>false</c>.</value>
        public static bool IsWallScrollEnable
        {
            get
            {
                // Lets a read before Load still return the stored flag instead of touching an
                // empty nullable.
                if (!_isWallScrollEnable.HasValue)
                {
                    LoadIsWallScrollEnable();
                }

                return _isWallScrollEnable.Value;
            }
            set
            {
                // Comparing a bool with a bool? is false while the cache is null, so the first set
                // always writes. For example, with true cached, setting true returns with no
                // write; with nothing cached, setting true writes 1.
                if (value == _isWallScrollEnable) return;

                if (value)
                {
                    PlayerPrefs.SetInt(IsWallScrollEnableKey, 1);
                }
                else
                {
                    PlayerPrefs.SetInt(IsWallScrollEnableKey, 0);
                }
                _isWallScrollEnable = value;
            }
        }

        private static void LoadIsWallScrollEnable()
        {
            // A missing key falls back to 1, meaning enabled. A stored 0, or any value other than
            // 1 such as 2, reads as false.
            _isWallScrollEnable = PlayerPrefs.GetInt(IsWallScrollEnableKey, 1) == 1;
        }

        #endregion

        public static DateTime LastStickyBallRestoreDate
        {
            get
            {
                return PreferencesLastStickyBallRestoreDate.Value;
            }
            set { PreferencesLastStickyBallRestoreDate.Value = value; }
        }
    }
}
