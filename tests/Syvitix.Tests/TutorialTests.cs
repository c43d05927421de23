/*
 * Checks the shared tutorials that guide a new player from the menu shop to a crane round on the
 * sticky mat. Each tutorial shows once, pauses time until its action zone is tapped, is saved to
 * PlayerPrefs, does not charge a round twice, and does not freeze a tap made before it appears. A
 * local time server is served under the time host for each test and stopped on Dispose. Tap waits
 * for the pause, reads which tutorial is shown from the animator, waits out a half-second delay
 * and taps.
 */
using System;
using System.Linq;
using Host;
using Servers;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.MainScene.TutorialShared;
using Syvitix.Assets.Code.Component.SharedUi.CameraTutorialShared;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.StickyMatScene.Cran;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Syvitix.Tests
{
    [Collection("Engine")]
    public class TutorialTests : IDisposable
    {
        /// <summary>
        /// Here a time server answers under the time host, so the game's time requests get a reply.
        /// </summary>
        private readonly TimeServer _time = TestGame.Serve(new TimeServer(), "time.example");

        public void Dispose()
        {
            _time.Stop();
        }

        /// <summary>Boots on fresh data with the flies and only the given shared tutorials done, and logs in.</summary>
        private static void Boot(int flies, params TutorialSharedName[] done)
        {
            // Starts with no shared tutorial done, then marks only the ones passed in, using the
            // same key format as TestGame.
            TestGame.UseFreshData(sharedTutorialsDone: false);
            Preferences.TotalScore = flies;
            foreach (var name in done) PlayerPrefs.SetInt("TutorialSharedKey_" + name, 1);
            VkPlugin.VkSender.LoggedIn = false;
            Player.Start();
            // The player starts logged out, so the login click comes after Start.
            Player.Step("VkLoginSceneComponent.OnLoginClick");
        }

        private static int Shown
        {
            // The animator's TutorialState holds the shown tutorial's enum value; after a tap it
            // is expected to be -1, and on the later boot it is expected to stay 0.
            get { return CameraTutorialSharedComponent.Instance.Animator.GetInteger("TutorialState"); }
        }

        /// <summary>Plays until the tutorial shows with time paused, lets its real-time delay pass, then taps its action zone.</summary>
        private static void Tap(TutorialSharedName name)
        {
            // Waits, with a limit of 5, until the tutorial has paused time.
            Assert.True(Engine.RunUntil(() => Time.timeScale == 0f, 5));
            Assert.Equal((int)name, Shown);
            // Time stays paused through the half-second wait, which shows the tutorial's delay
            // runs on real time.
            Player.Step("wait=0.5");
            Assert.Equal(0f, Time.timeScale);
            Player.Step("CameraTutorialSharedComponent.TutorialInGameActionZoneClick");
            Assert.Equal(-1, Shown);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void SharedTutorialsLeadFromTheMenuToAPaidCraneRoundOnceAndAreSaved()
        {
            Boot(50);
            Tap(TutorialSharedName.HeroShop);
            Assert.Contains("HeroChosenScene", TestGame.Scenes());
            Tap(TutorialSharedName.HeroCatchNavigationToStickymat);
            Assert.Contains("StickyMatScene", TestGame.Scenes());
            Tap(TutorialSharedName.StickymatStartPlay);
            // Starting from 50 flies, one paid round leaves 0; in the next test 100 drops to 50,
            // the same cost.
            Assert.Equal(0, ScoreCounterComponent.Instance.TotalScore);
            Assert.Equal(CranState.Idle, CranComponent.Instance.CranState);
            foreach (TutorialSharedName name in Enum.GetValues(typeof(TutorialSharedName)))
                Assert.Equal(1, PlayerPrefs.GetInt("TutorialSharedKey_" + name));

            // The next boot shows none of them again.
            PlayerPrefs.Save();
            // Reset without UseFreshData keeps the saved tutorial flags; the score is set again
            // before the next start.
            Engine.Reset();
            Preferences.TotalScore = 50;
            Player.Start();
            // Walks from the menu to the shop and then to the sticky mat; the null entry checks
            // the last scene without another step. At each stop time keeps running and no tutorial
            // state is set.
            foreach (var step in new[] { "MenuSceneComponent.OnShopClick", "HeroChosenSceneComponent.OnStickyMatClick", null })
            {
                Engine.Run(2);
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(0, Shown);
                if (step != null) Player.Step(step);
            }
        }

        [Fact]
        public void ARoundPaidBeforeTheStickyMatTutorialShowsIsNotPaidAgain()
        {
            Boot(100, TutorialSharedName.HeroShop, TutorialSharedName.HeroCatchNavigationToStickymat);
            Player.Step("MenuSceneComponent.OnShopClick");
            Player.Step("HeroChosenSceneComponent.OnStickyMatClick");
            // The round starts before the sticky mat tutorial appears; tapping the tutorial
            // afterward must not charge again, so 100 drops only to 50.
            Player.Step("CranComponent.StartMoveRigth");
            Tap(TutorialSharedName.StickymatStartPlay);
            Assert.Equal(50, ScoreCounterComponent.Instance.TotalScore);
        }

        [Fact]
        public void AShopTapBeforeTheShopTutorialShowsIsNotFrozenByIt()
        {
            TestGame.UseFreshData(sharedTutorialsDone: false);
            Preferences.TotalScore = 50;
            VkPlugin.VkSender.LoggedIn = false;
            Player.Start();
            // Calls the login handler directly and waits, with a limit of 20, for the menu and its
            // wall to open. A shop tap 0.2 later, before the shop tutorial pauses time, must still
            // open HeroChosenScene.
            Object.FindObjectOfType<VkLoginSceneComponent>().OnLoginClick();
            Assert.True(Engine.RunUntil(() => TestGame.Scenes().Contains("MenuScene") && WallManagerComponent.Instance.ISOpen, 20));
            Engine.Run(0.2f);
            Assert.Equal(1f, Time.timeScale);
            Player.Step("MenuSceneComponent.OnShopClick");
            Assert.Contains("HeroChosenScene", TestGame.Scenes());
        }
    }
}
