/*
 * Exercises game rules that depend on saved preferences and time: sticky ball refill, rest turning
 * into an egg that later hatches, the weighted sticky mat drop, and translation loading. The
 * constructor starts each test from fresh data. Every check passes an explicit time derived from
 * one fixed moment instead of reading the clock, so the results do not depend on when the tests
 * run. The "Engine" collection makes xUnit run these tests one at a time with the other classes in
 * it, because they all change shared engine state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Attribute;
using Syvitix.Assets.Code.Component.Timered;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Settings.HeroEggSpawn;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Difficulties;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;
using Xunit;

namespace Syvitix.Tests
{
    [Collection("Engine")]
    public class RulesTests
    {
        /// <summary>
        /// The fixed reference moment; every time-based check is an offset from it.
        /// </summary>
        private static readonly DateTime Now = new DateTime(2030, 1, 1, 12, 0, 0);

        public RulesTests()
        {
            TestGame.UseFreshData();
            // The egg and rest setters report to the notification manager, as in the game.
            if (NotificationManager.Instance == null)
            {
                // The manager is created only when it is missing, so building the class again for
                // the next test does not add a second one.
                new GameObject("NotificationManager").AddComponent<NotificationManager>();
            }
        }

        [Fact]
        public void StickyBallsRefillAfterTheirDelayAndNotBefore()
        {
            Preferences.AvailebleStickyBalls = 0;
            // With zero balls and a restore date of MaxValue the refill never comes due, so this
            // first check has to return false.
            Preferences.LastStickyBallRestoreDate = DateTime.MaxValue;
            Assert.False(DifficultiesUtil.ChaeckAndSpawnPokeballs(Now, out _));

            Preferences.LastStickyBallRestoreDate = Now;
            // With the restore date set to Now, a check at Now refills nothing and reports the
            // full waiting time through the out parameter.
            Assert.False(DifficultiesUtil.ChaeckAndSpawnPokeballs(Now, out var delay));
            Assert.True(delay > TimeSpan.Zero);
            // Example: at one second before Now + delay, the remaining time is exactly one second
            // and the count stays 0.
            Assert.False(DifficultiesUtil.ChaeckAndSpawnPokeballs(Now + delay - TimeSpan.FromSeconds(1), out var left));
            Assert.Equal(TimeSpan.FromSeconds(1), left);
            Assert.Equal(0, Preferences.AvailebleStickyBalls);

            // The due time is inclusive. At exactly Now + delay the check returns true and sets
            // the count to GetNewSticikybBallsCount. A second call at the same moment returns
            // false, so the refill happens only once.
            Assert.True(DifficultiesUtil.ChaeckAndSpawnPokeballs(Now + delay, out _));
            Assert.Equal(DifficultiesUtil.GetNewSticikybBallsCount(), Preferences.AvailebleStickyBalls);
            Assert.False(DifficultiesUtil.ChaeckAndSpawnPokeballs(Now + delay, out _));
        }

        [Fact]
        public void RestTurnsIntoEggOnceAndTheEggHatchesAHeroFromTheTable()
        {
            // Both hero lists are cleared so that only the two heroes added below take part.
            Preferences.RemoveEggParentsHeroes();
            Preferences.RemoveRestoringHeroes();
            var restEnd = Now + DifficultiesUtil.GetRestTimeSpan();
            Preferences.HeroRestoringCompleteDateTime = restEnd;
            Preferences.AddRestoringHeroe(HeroName.Cat);
            Preferences.AddRestoringHeroe(HeroName.Sticky);

            // The rest end is inclusive. One second before it nothing changes. At it, the
            // restoring heroes become egg parents. A repeat call returns false because the
            // restoring list is now empty and the completion date is back at MaxValue.
            Assert.False(DifficultiesUtil.CheckRestCompleteAndSetEgg(restEnd - TimeSpan.FromSeconds(1)));
            Assert.True(DifficultiesUtil.CheckRestCompleteAndSetEgg(restEnd));
            Assert.False(DifficultiesUtil.CheckRestCompleteAndSetEgg(restEnd));
            Assert.Empty(Preferences.RestoringHeroNameList);
            Assert.Equal(DateTime.MaxValue, Preferences.HeroRestoringCompleteDateTime);
            Assert.Equal(new[] { HeroName.Cat, HeroName.Sticky }, Preferences.EggParentsHeroesList);

            // The egg's completion time is counted from restEnd, the time passed to the check, not
            // from Now.
            var eggEnd = restEnd + DifficultiesUtil.GetEggCompleteTimeSpan();
            Assert.Equal(eggEnd, Preferences.EggCompleteDateTime);
            Assert.False(TimeredComponent.IsEggCompete(eggEnd - TimeSpan.FromSeconds(1)));
            Assert.True(TimeredComponent.IsEggCompete(eggEnd));

            // This checks a precondition on the spawn table: Sticky paired with Cat lists Lemur as
            // the spawn and Dino as the rarity, so the hatched hero must be one of these two.
            Assert.Contains(SettingHeroEggSpawn.HeroesEggSpawnChanceList, s => s.ParentHeroName == HeroName.Sticky
                && s.HeroEggSpawnChanceList.Any(c => c.ParentHeroName == HeroName.Cat && c.SpawnHeroName == HeroName.Lemur && c.RarityHero == HeroName.Dino));
            var openedBefore = Preferences.OpenedHeroes;
            // Hatching sets isNew only when the hero was not opened before. It then clears the egg
            // parents and resets the egg date, so the same egg no longer counts as complete.
            var hero = DifficultiesUtil.AddHeroFromEggToPlayer(out var isNew);
            Assert.Contains(hero, new[] { HeroName.Lemur, HeroName.Dino });
            Assert.Equal(!openedBefore.Contains(hero), isNew);
            Assert.Contains(hero, Preferences.OpenedHeroes);
            Assert.Empty(Preferences.EggParentsHeroesList);
            Assert.Equal(DateTime.MaxValue, Preferences.EggCompleteDateTime);
            Assert.False(TimeredComponent.IsEggCompete(eggEnd));
        }

        [Fact]
        public void StickyMatDrawFollowsTheWeights()
        {
            // With 20000 draws the standard error of any one share is at most about 0.0035, so the
            // ±0.01 band checked below is roughly three of those.
            const int draws = 20000;
            var heroes = HeroNameExtensions.GetHeroNameList();
            var weights = heroes.ToDictionary(h => h, h => ((HeroNameAttr)h.GetAttr()).StickyMatDropChance);
            var counts = new Dictionary<HeroName, int>();
            for (var i = 0; i < draws; i++)
            {
                var hero = DifficultiesUtil.GetDropedHeroInStickyMat();
                counts[hero] = counts.TryGetValue(hero, out var n) ? n + 1 : 1;
            }

            // Sticky and Dino must never drop from the mat, and every hero that does drop must
            // have a positive weight.
            Assert.DoesNotContain(HeroName.Sticky, counts.Keys);
            Assert.DoesNotContain(HeroName.Dino, counts.Keys);
            Assert.All(counts.Keys, h => Assert.True(weights.ContainsKey(h) && weights[h] > 0));
            double total = weights.Values.Sum();
            // Each hero's observed share must match its weight divided by the total. Example:
            // weights 3 and 1 give expected shares 0.75 and 0.25, accepted from 0.74 to 0.76 and
            // from 0.24 to 0.26. A hero that was never drawn counts as 0 through
            // GetValueOrDefault.
            Assert.All(weights.Keys, h => Assert.InRange(counts.GetValueOrDefault(h) / (double)draws, weights[h] / total - 0.01, weights[h] / total + 0.01));
        }

        [Fact]
        public void TranslationsLoadBothLanguages()
        {
            // Translations follows the system language: Russian, and English for any other
            // language. The expected texts are therefore taken from the file that matches.
            var current = Application.systemLanguage == SystemLanguage.Russian ? "Text/ruRU" : "Text/enEN";
            var texts = new[] { "Text/enEN", "Text/ruRU" }.ToDictionary(p => p, p =>
            {
                var doc = new XmlDocument();
                doc.LoadXml(((TextAsset)Resources.Load(p, typeof(TextAsset))).text);
                // Each file is read as texts/string elements keyed by their name attribute; a
                // repeated name would make ToDictionary throw.
                return doc.SelectNodes("/texts/string").Cast<XmlNode>().ToDictionary(n => n.Attributes["name"].Value, n => n.InnerText);
            });
            // Both languages must define the same set of keys, compared after sorting because
            // dictionary order is not fixed.
            Assert.Equal(texts["Text/enEN"].Keys.OrderBy(k => k), texts["Text/ruRU"].Keys.OrderBy(k => k));
            Assert.NotEqual(texts["Text/enEN"]["BTN_SELECT"], texts["Text/ruRU"]["BTN_SELECT"]);

            // The keys checked are each hero's name key, the text and header key of each
            // notification type, and four fixed keys.
            var keys = Enum.GetValues(typeof(HeroName)).Cast<HeroName>().Select(h => h.GetNameKey())
                .Concat(Enum.GetValues(typeof(NotificationType)).Cast<NotificationType>()
                    .SelectMany(t => new[] { t.GetAttr().TextKey, t.GetAttr().HeaderKey }))
                .Concat(new[] { "BTN_SELECT", "SUMMARY_BEST_SCORE_TEMPLATE", "SHORT_DAY_FORMAT", "TUTORIAL_HERO_DESC" });
            foreach (var key in keys)
            {
                Assert.Equal(texts[current][key], Translations.GetTranslations(key));
                Assert.False(string.IsNullOrEmpty(texts["Text/ruRU"][key]));
            }
            Assert.Equal(texts[current]["HeroNameCat"], HeroName.Cat.GetTranslatedName());
            Assert.Equal("Best: 7", string.Format(texts["Text/enEN"]["SUMMARY_BEST_SCORE_TEMPLATE"], 7));
            // An unknown key yields null, not the key itself.
            Assert.Null(Translations.GetTranslations("NO_SUCH_KEY"));
        }
    }
}
