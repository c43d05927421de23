/*
 * Holds the game's fixed balance numbers and the timed rules built on saved preferences. The rules
 * cover refilling sticky balls, turning resting heroes into an egg, hatching it, drawing heroes
 * from the sticky mat, ad limits and dialog pacing. Per-enum arrays are read by casting the enum
 * to an index, and score-gated checks compare against the live score counter. Rest completion sets
 * EggCompleteDateTime, which TimeredComponent.IsEggCompete compares with now;
 * AddHeroFromEggToPlayer then clears the parents and the egg time. Every time-based method takes
 * now from its caller.
 */
using System;
using System.Linq;
using Syvitix.Assets.Code.Attribute;
using Syvitix.Assets.Code.Component.GameScene.Bonus;
using Syvitix.Assets.Code.Component.GameScene.Bubble;
using Syvitix.Assets.Code.Component.GameScene.Fly;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Settings.HeroEggSpawn;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Random = UnityEngine.Random;

namespace Syvitix.Assets.Code.Util.Difficulties
{
    /// <summary>
    /// The game's costs, timings and the rules of the sticky mat, the sticky home and the offers.
    /// Timed rules take the server time as now.
    /// </summary>
    public static class DifficultiesUtil
    {
        private const int DefaultFliesCount = 50;
        private const int NewStickyBallsCount = 3;
        private const int StickyMatCost = 50;
        private const int StickyHomeRestCost = 150;
        private const int FreeGiftFlies = 50;
        private const int GreedyBonusFlyCount = 10;
        private const int MaxRestoringAdsForceCount = 3;
        private const int JoinGroupDialogPeriod = 10;
        private const int RateUsDialogPeriod = 15;
        private const float HeroPulseTime = 2f;
        private const float BuubleFreezeTime = 5f;
        private const float GreedyBonusTime = 7f;
        private static readonly TimeSpan StickyBallsRestoreDelay = TimeSpan.FromHours(6);
        private static readonly TimeSpan RestTimeSpan = TimeSpan.FromHours(1);
        private static readonly TimeSpan EggCompleteTimeSpan = TimeSpan.FromHours(1);
        private static readonly TimeSpan RestoringTimeForOneAds = TimeSpan.FromMinutes(15);
        private static readonly TimeSpan RestoringAdsForceMinInterval = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan EggClickMinDelay = TimeSpan.FromSeconds(0.3);
        private static readonly TimeSpan EggTimeForcePerClick = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan DelayBefore2xADS = TimeSpan.FromMinutes(15);
        private static readonly TimeSpan DelayBeforeFreeGift = TimeSpan.FromHours(4);
        // Indexed by FlyName: Normal, Big, Greedy.
        private static readonly int[] FlyCost = { 1, 3, 1 };
        /// <summary>
        /// Seconds, per FlyName. These arrays follow the enums' declared order, so adding or
        /// reordering an enum member needs a matching entry, or the index throws
        /// IndexOutOfRangeException.
        /// </summary>
        private static readonly float[] FirstFlySpawnDelay = { 1f, 10f, 1f };
        private static readonly float[] FlySpawnDelay = { 0.5f, 8f, 0.5f };
        // Indexed by BonusType: Heart, Freeze, Greedy. A bonus joins the round at its score.
        private static readonly int[] BonusStartScore = { 15, 30, 50 };
        private static readonly float[] BonusDelay = { 20f, 25f, 30f };
        // Indexed by BuubleName: Small, Standart, Big. Negative gravity: bubbles rise.
        private static readonly int[] BubbleStartScore = { 5, 20, 40 };
        private static readonly float[] BubbleDelay = { 3f, 5f, 8f };
        private static readonly float[] BubbleGravityScale = { -0.15f, -0.1f, -0.07f };

        public static float GetHeroPulseTime()
        {
            return HeroPulseTime;
        }

        public static int GetDefaultFliesCount()
        {
            return DefaultFliesCount;
        }

        public static int GetNewSticikybBallsCount()
        {
            return NewStickyBallsCount;
        }

        public static int GetStickyMatCost()
        {
            return StickyMatCost;
        }

        public static int GetStickyHomeRestCost()
        {
            return StickyHomeRestCost;
        }

        public static int GetFreeGiftFlies()
        {
            return FreeGiftFlies;
        }

        public static int GetGreedlyBonusFlyCount()
        {
            return GreedyBonusFlyCount;
        }

        public static float GetBuubleFreezeTime()
        {
            return BuubleFreezeTime;
        }

        public static float GetGreedyBonusTime()
        {
            return GreedyBonusTime;
        }

        public static TimeSpan GetRestTimeSpan()
        {
            return RestTimeSpan;
        }

        public static TimeSpan GetEggCompleteTimeSpan()
        {
            return EggCompleteTimeSpan;
        }

        public static TimeSpan ForceRestoringTimeForOneAds()
        {
            return RestoringTimeForOneAds;
        }

        public static TimeSpan EggClickedMinDelay()
        {
            return EggClickMinDelay;
        }

        public static TimeSpan EggTimeForcePerOnCLickClicked()
        {
            return EggTimeForcePerClick;
        }

        public static TimeSpan GetDelayBefore2xADS()
        {
            return DelayBefore2xADS;
        }

        public static TimeSpan GetDelayBeforeFreeGift()
        {
            return DelayBeforeFreeGift;
        }

        public static int GetFlyCost(FlyName flyName)
        {
            return FlyCost[(int)flyName];
        }

        public static float GetDelayBeforeFirstFlySpawn(FlyName flyName)
        {
            return FirstFlySpawnDelay[(int)flyName];
        }

        public static float GetFlySpawnDelay(FlyName flyName)
        {
            return FlySpawnDelay[(int)flyName];
        }

        public static bool IsReadyToStartGenerateBonus(this BonusType bonusType)
        {
            // Reads the shared score counter, so ScoreCounterComponent.Instance must exist; for
            // example, Freeze joins once the score reaches 30.
            return ScoreCounterComponent.Instance.CurrentScore >= BonusStartScore[(int)bonusType];
        }

        public static float GetBonusDelay(this BonusType bonusType)
        {
            return BonusDelay[(int)bonusType];
        }

        public static bool IsReadyToStartGenerateBubbles(this BuubleName buubleName)
        {
            return ScoreCounterComponent.Instance.CurrentScore >= BubbleStartScore[(int)buubleName];
        }

        public static float GetDelayTimeForBubble(this BuubleName buubleName)
        {
            return BubbleDelay[(int)buubleName];
        }

        public static float GetBubbleGravityScale(this BuubleName buubleName)
        {
            return BubbleGravityScale[(int)buubleName];
        }

        /// <summary>
        /// LastX2ADSTime holds the next allowed time.
        /// </summary>
        public static bool CanUseX2VideoADS(DateTime now)
        {
            return now >= Preferences.LastX2ADSTime;
        }

        /// <summary>
        /// Increments the stored try count on every call, so each call is one attempt: with a
        /// period of 10 it is true on the 10th, 20th and later multiples.
        /// </summary>
        public static bool IsNeedShowJoinGroupDialog()
        {
            return ++Preferences.JoinOurGroupTryCount % JoinGroupDialogPeriod == 0;
        }

        /// <summary>
        /// Same pacing as the join dialog, true on every 15th call.
        /// </summary>
        public static bool IsNeedShowRateUs()
        {
            return ++Preferences.RateUsTryCount % RateUsDialogPeriod == 0;
        }

        /// <summary>
        /// Refills the sticky balls once StickyBallsRestoreDelay has passed since the last refill
        /// (MaxValue: not started yet), and counts the next delay from now. left is the time to
        /// the next refill.
        /// </summary>
        public static bool ChaeckAndSpawnPokeballs(DateTime now, out TimeSpan left)
        {
            var last = Preferences.LastStickyBallRestoreDate;
            // MaxValue is checked first because now - MaxValue would be a large negative span;
            // while it holds, this method never refills.
            if (last == DateTime.MaxValue || now - last < StickyBallsRestoreDelay)
            {
                // Example: a last refill 2 hours ago gives left = 6h - 2h = 4h; before any refill,
                // left is the full 6 hours.
                left = last == DateTime.MaxValue ? StickyBallsRestoreDelay : StickyBallsRestoreDelay - (now - last);
                return false;
            }
            // A refill sets the count to 3 rather than adding to it, and restarts the 6-hour wait
            // from now.
            Preferences.AvailebleStickyBalls = GetNewSticikybBallsCount();
            Preferences.LastStickyBallRestoreDate = now;
            left = StickyBallsRestoreDelay;
            return true;
        }

        /// <summary>
        /// When the rest has ended, the resting heroes become the egg's parents and the egg starts;
        /// true only on that call.
        /// </summary>
        public static bool CheckRestCompleteAndSetEgg(DateTime now)
        {
            // A copy is taken so the loop reads a fixed list even though the restoring list is
            // emptied right after.
            var restingHeroes = Preferences.RestoringHeroNameList.ToList();
            if (!restingHeroes.Any() || Preferences.HeroRestoringCompleteDateTime > now)
            {
                return false;
            }
            foreach (var heroName in restingHeroes)
            {
                Preferences.AddEggParentsHeroe(heroName);
            }
            Preferences.RemoveRestoringHeroes();
            // MaxValue marks that no rest is running; with the restoring list emptied, later calls
            // return false until a new rest starts.
            Preferences.HeroRestoringCompleteDateTime = DateTime.MaxValue;
            // The egg hatches an hour later; IsEggCompete turns true once now reaches this time.
            Preferences.EggCompleteDateTime = now + GetEggCompleteTimeSpan();
            return true;
        }

        public static bool CanForceRestoringByADS(DateTime now)
        {
            // Allows up to 3 ad speed-ups, each at least one minute after the previous one;
            // neither stored value is updated here.
            return Preferences.RestoringADSForceCount < MaxRestoringAdsForceCount &&
                   now - Preferences.LastRestoringAdsForceDateTime >= RestoringAdsForceMinInterval;
        }

        /// <summary>
        /// Hatches the egg: the child of the parents' pair in SettingHeroEggSpawn (SpawnHeroName
        /// with SpawnChance, else RarityHero), or a sticky mat draw for a pair the table lacks.
        /// </summary>
        public static HeroName AddHeroFromEggToPlayer(out bool isNew)
        {
            // First and Last are the two parents; with a single parent, both are the same hero.
            var first = Preferences.EggParentsHeroesList.First();
            var second = Preferences.EggParentsHeroesList.Last();
            // Finds an entry for either parent, then, within its chance list, the entry whose
            // ParentHeroName is the other parent. A pair therefore matches in either order, and
            // the first match wins.
            var spawn = SettingHeroEggSpawn.HeroesEggSpawnChanceList
                .Where(s => s.ParentHeroName == first || s.ParentHeroName == second)
                .SelectMany(s => s.HeroEggSpawnChanceList.Where(c => c.ParentHeroName == (s.ParentHeroName == first ? second : first)))
                .FirstOrDefault();
            // A pair with no match falls back to a sticky mat draw. Otherwise SpawnHeroName comes
            // out with probability SpawnChance (0.25 means a quarter of hatches) and RarityHero
            // the rest of the time.
            var heroName = spawn == null ? GetDropedHeroInStickyMat()
                : Random.value < spawn.SpawnChance ? spawn.SpawnHeroName : spawn.RarityHero;

            // isNew is read before AddOpenedHero, so it reports whether the hero was missing until
            // this hatch.
            isNew = !Preferences.OpenedHeroes.Contains(heroName);
            Preferences.AddOpenedHero(heroName);
            // Clearing the parents and resetting the time to MaxValue ends the egg, so
            // IsEggCompete returns false afterward.
            Preferences.RemoveEggParentsHeroes();
            Preferences.EggCompleteDateTime = DateTime.MaxValue;
            return heroName;
        }

        /// <summary>
        /// Draws an available hero with probability StickyMatDropChance / sum of all chances.
        /// </summary>
        public static HeroName GetDropedHeroInStickyMat()
        {
            var heroNames = HeroNameExtensions.GetHeroNameList();
            // Example with chances 1 and 3: a roll of 0 gives the first hero (0 - 1 < 0), and a
            // roll of 2 gives the second (2 - 1 = 1, then 1 - 3 < 0).
            var roll = Random.Range(0, heroNames.Sum(s => ((HeroNameAttr)s.GetAttr()).StickyMatDropChance));
            foreach (var heroName in heroNames)
            {
                roll -= ((HeroNameAttr)heroName.GetAttr()).StickyMatDropChance;
                if (roll < 0)
                {
                    return heroName;
                }
            }
            // Reached when no subtraction drops below zero, for instance when every chance is zero
            // and the roll is 0.
            throw new InvalidOperationException("No hero can drop in the sticky mat");
        }
    }
}
