/*
 * Plays rounds frame by frame through the test host and checks scoring, hearts, bonuses, the
 * in-game tutorial, pausing, the summary screen, ads and achievements. A test that needs a round
 * calls StartRound, which resets saved data and plugin state, starts logged in, presses Play, and
 * runs frames until GameSceneManager reports the round running. Player.Step then injects taps,
 * keys, focus changes and collisions by name, and Engine.Run or Until advances play between
 * checks. xUnit builds a new instance for each test, so each test serves its own TimeServer on the
 * time host and stops it in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Code.Util.ADS;
using GooglePlayGames;
using Host;
using Servers;
using StickJump;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Component.GameScene;
using Syvitix.Assets.Code.Component.GameScene.AchieventsManager;
using Syvitix.Assets.Code.Component.GameScene.Bonus;
using Syvitix.Assets.Code.Component.GameScene.BonusesManager;
using Syvitix.Assets.Code.Component.GameScene.Bubble;
using Syvitix.Assets.Code.Component.GameScene.FliesManager;
using Syvitix.Assets.Code.Component.GameScene.Fly;
using Syvitix.Assets.Code.Component.GameScene.LeaderBoardUI;
using Syvitix.Assets.Code.Component.GameScene.TutorialManager;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi.CameraTutrial;
using Syvitix.Assets.Code.Component.SharedUi.Hearts;
using Syvitix.Assets.Code.Component.SharedUi.Hearts.Hert;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.SummaryScene;
using Syvitix.Assets.Code.Util.ADS;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using HeroComponent = Syvitix.Assets.Code.Hero;
using Object = UnityEngine.Object;

namespace Syvitix.Tests
{
    /// <summary>
    /// Shares the Engine collection with BootTests, so xUnit runs these tests one after another and
    /// never alongside them.
    /// </summary>
    [Collection("Engine")]
    public class GameRoundTests : IDisposable
    {
        /// <summary>
        /// This makes the server clock known in these tests, unlike BootTests, which maps the time
        /// host to a free port with nothing behind it.
        /// </summary>
        private readonly TimeServer _timeServer = TestGame.Serve(new TimeServer(), "time.example");

        public void Dispose()
        {
            // Stopping the server after each test frees the host, so the next instance can serve
            // it again.
            _timeServer.Stop();
        }

        /// <summary>Runs frames until the condition holds; the game waits on the real clock in places, so the limit is real time.</summary>
        private static bool Until(Func<bool> condition, double realSeconds = 15)
        {
            // DateTime.Now is wall time, so a condition that never holds costs the full limit, 15
            // seconds by default, however fast frames run.
            var end = DateTime.Now.AddSeconds(realSeconds);
            while (!condition() && DateTime.Now < end) Engine.Frame();
            // Checked once more after the loop, so a condition that becomes true on the last frame
            // before the deadline still counts as met.
            return condition();
        }

        private static T Live<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        /// <summary>Plays until an object of the type is live and has started.</summary>
        private static bool Spawned<T>() where T : Object
        {
            var spawned = Until(() => Live<T>() != null);
            // The extra 0.1 s of play lets the new object run its start-up before the test touches
            // it.
            Engine.Run(0.1f);
            // Checked again because the object can be destroyed during that extra time.
            return spawned && Live<T>() != null;
        }

        /// <summary>Boots logged in (as a player who has done the in-game tutorial, unless told otherwise) and plays until the round runs.</summary>
        private static void StartRound(bool tutorialDone = true)
        {
            // Fresh data comes first so that the preferences set below are not overwritten. Every
            // round then starts with a high score of 0 and a total score of 50.
            TestGame.UseFreshData();
            Preferences.HighScore = 0;
            Preferences.TotalScore = 50;
            VkPlugin.VkSender.LoggedIn = true;
            // PlayGamesPlatform.Instance is a static singleton that outlives a test. Its private
            // score and achievement dictionaries are cleared by reflection so that posts from
            // earlier tests can't satisfy Achieved or LoadScores.
            foreach (var field in new[] { "_bestScores", "_achievements" })
                ((System.Collections.IDictionary)typeof(PlayGamesPlatform).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PlayGamesPlatform.Instance)).Clear();
            Player.Start();
            // Every TutorialInGame value is marked complete, so the round shows no in-game
            // tutorial step unless tutorialDone is false.
            if (tutorialDone)
                foreach (TutorialInGame step in Enum.GetValues(typeof(TutorialInGame))) Preferences.AddCompleteTutorialInGmae(step);
            Player.Step("MenuSceneComponent.OnPlayClick");
            // A round with the tutorial done must also show all three hearts. A tutorial round
            // counts as started as soon as IsGameRun holds.
            Assert.True(Until(() => GameSceneManager.Instance && GameSceneManager.Instance.IsGameRun
                && (!tutorialDone || HeartsContainerComponent.Instance.Hearts == 3)));
        }

        private static int Score
        {
            get { return ScoreCounterComponent.Instance.CurrentScore; }
            // Tests write this to jump a round to a given score before waiting for spawns. For
            // example they use 5 before small bubbles, 15 before the heart bonus, 30 before the
            // freeze bonus and 50 before the greedy bonus.
            set { ScoreCounterComponent.Instance.CurrentScore = value; }
        }

        private static int Hearts
        {
            get { return HeartsContainerComponent.Instance.Hearts; }
        }

        /// <summary>The hero touches the toxic goo; returns once the Summary is shown.</summary>
        private static SummarySceneComponent DieAndReachTheSummary()
        {
            Player.Step("hit=Hero,PolygonCollider2D");
            // Both conditions must hold, the Summary scene loaded over MainScene and its component
            // live, so the returned component is not null.
            Assert.True(Until(() => TestGame.Scenes().SequenceEqual(new[] { "MainScene", "SummaryScene" }) && Live<SummarySceneComponent>() != null));
            return Live<SummarySceneComponent>();
        }

        private static bool Achieved(string id)
        {
            var achieved = false;
            // The callback must run before LoadAchievements returns, or achieved stays false. Only
            // an entry with this id at 100 percent or more counts, so partial progress gives
            // false.
            PlayGamesPlatform.Instance.LoadAchievements(list => achieved = list.Any(a => a.id == id && a.percentCompleted >= 100));
            return achieved;
        }

        /// <summary>Runs the action and returns what it logged as errors and exceptions.</summary>
        private static string Errors(Action action)
        {
            var old = Console.Error;
            var errors = new StringWriter();
            // Game errors are read from Console.Error, so it is swapped for a StringWriter while
            // the action runs.
            Console.SetError(errors);
            // The finally block restores the old writer even when the action throws. A failing
            // step therefore can't leave later tests writing into this StringWriter, and the
            // exception still reaches the test.
            try { action(); }
            finally { Console.SetError(old); }
            return errors.ToString();
        }

        [Fact]
        public void TapJumpsToTheOtherWallAndAWallContactAllowsTheNextJump()
        {
            StartRound();
            var hero = HeroComponent.Instace;
            Assert.Equal(Position.Left, hero.CurrentPosition);

            Player.Step("GameSceneManager.PointerDown");
            Assert.Equal(Position.Rigth, hero.CurrentPosition);
            // A positive x velocity means the hero is already moving toward the right wall it just
            // chose.
            Assert.True(hero.GetComponent<Rigidbody2D>().velocity.x > 0);

            // A second tap before any wall contact is ignored, and the position stays Rigth.
            Player.Step("GameSceneManager.PointerDown");
            Assert.Equal(Position.Rigth, hero.CurrentPosition);
            // The hero's BoxCollider2D hit stands in for a wall contact, which allows the next tap
            // to jump back to the left.
            Player.Step("hit=Hero,BoxCollider2D");
            Player.Step("GameSceneManager.PointerDown");
            Assert.Equal(Position.Left, hero.CurrentPosition);
        }

        [Fact]
        public void CatchingAFlyAddsItsCostAndAchievementProgress()
        {
            StartRound();
            // The golden fly must be live before the hits, because Physics2D.Contact below touches
            // that object directly.
            Assert.True(Spawned<FlyGolden>());
            var total = ScoreCounterComponent.Instance.TotalScore;
            var all = Live<ScoreCounterComponent>().AllScore;

            // Two catches are made: the normal fly through Player.Step and the golden one through
            // a direct contact. Together they raise the score to 4, and one flying text reads 3.
            Player.Step("hit=Hero,FlyNormal");
            Physics2D.Contact(HeroComponent.Instace.gameObject, Live<FlyGolden>().gameObject);

            Assert.Equal(4, Score);
            Assert.Contains("3", Object.FindObjectsOfType<Text>().Where(t => t.name.StartsWith("FlyingText")).Select(t => t.text));
            // After one second of play, TotalScore has risen by the round's 4 points, while
            // AllScore has risen by 2, one for each fly caught.
            Engine.Run(1f);
            Assert.Equal(total + 4, ScoreCounterComponent.Instance.TotalScore);
            Assert.Equal(all + 2, Live<ScoreCounterComponent>().AllScore);
        }

        [Fact]
        public void AThawedBubbleCostsAHeartAndDeathOpensTheSummaryWithTheScoreSavedAndPosted()
        {
            StartRound();
            // Score 5 is set first so that a small bubble spawns and so that the summary has a
            // known score to show.
            Score = 5;
            Assert.True(Spawned<BuubleSmallComponent>());

            // Touching a small bubble that isn't frozen costs one of the three hearts, so hearts
            // go from 3 to 2 and one HeartComponent reports IsDie.
            Player.Step("hit=Hero,BuubleSmallComponent");
            Assert.Equal(2, Hearts);
            Assert.Equal(2, Object.FindObjectsOfType<HeartComponent>().Count(h => !h.IsDie));

            var deaths = Preferences.DieCount;
            // StartRound reset HighScore to 0, so the round's 5 becomes the best. The summary then
            // shows Best 5 and profit +5, and 5 is saved under the high-score key.
            var summary = DieAndReachTheSummary();
            Assert.Equal("Score: 5", summary.CurrentScoreText.text);
            Assert.Equal("Best: 5", summary.BestScoreText.text);
            Assert.Equal("+5 flies", summary.Profit.text);
            Assert.Equal(5, PlayerPrefs.GetInt("HighScoreKey_v_4"));
            Assert.Equal(ScoreCounterComponent.Instance.TotalScore, PlayerPrefs.GetInt("TotalScoreKey"));
            Assert.Equal(deaths + 1, Preferences.DieCount);
            long posted = 0;
            // The LoadScores callback must run before the assert, or posted stays 0. The highest
            // posted value must equal the round's 5.
            Social.LoadScores("YOUR_LEADERBOARD_ID", scores => posted = scores.Max(sc => sc.value));
            Assert.Equal(5, posted);
        }

        [Fact]
        public void TheHeartBonusAddsAHeartUpToThree()
        {
            StartRound();
            Score = 5;
            Assert.True(Spawned<BuubleSmallComponent>());
            Player.Step("hit=Hero,BuubleSmallComponent");
            Assert.Equal(2, Hearts);

            // Raising the score to 15 brings the heart bonus, and picking it up takes hearts from
            // 2 back to 3.
            Score = 15;
            Assert.True(Until(() => Live<BonusHeart>() != null && Live<BonusHeart>().IsActive));
            Player.Step("hit=Hero,BonusHeart");
            Assert.Equal(3, Hearts);

            // A second heart bonus taken at full health leaves hearts at 3, so three is the cap.
            Assert.True(Until(() => Live<BonusHeart>() != null && Live<BonusHeart>().IsActive));
            Player.Step("hit=Hero,BonusHeart");
            Assert.Equal(3, Hearts);
        }

        [Fact]
        public void FreezeStopsBubblesAndWallsAndFrozenBubblesSmashForPoints()
        {
            StartRound();
            Score = 30;
            // Score 30 is set so that the freeze bonus and both bubble sizes are live before the
            // freeze is taken.
            Assert.True(Spawned<BonusFreezeBubble>() && Spawned<BuubleSmallComponent>() && Spawned<BuubleMiddleComponent>());

            Player.Step("hit=Hero,BonusFreezeBubble");
            Assert.True(Live<BubbleManagerComponent>().IsFreeze);
            Assert.True(WallManagerComponent.Instance.Animator.GetBool("IsFreeze"));
            var small = Live<BuubleSmallComponent>();
            Assert.Equal(Quaternion.identity, small.transform.rotation);
            Assert.True(small.IsFreeze());
            Assert.Equal(Vector2.zero, small.GetComponent<Rigidbody2D>().velocity);
            Assert.Equal(0f, small.GetComponent<Rigidbody2D>().gravityScale);

            // Frozen bubbles smash for points instead of costing hearts. The small one adds 1 and
            // the middle one adds 2, so a score of 30 becomes 33, and hearts stay at 3.
            var score = Score;
            Player.Step("hit=Hero,BuubleSmallComponent");
            Player.Step("hit=Hero,BuubleMiddleComponent");
            Assert.Equal(score + 1 + 2, Score);
            Assert.Equal(3, Hearts);

            // The freeze ends by itself, and Until waits up to 15 real seconds for it. The walls'
            // animator must then leave its freeze state too.
            Assert.True(Until(() => !Live<BubbleManagerComponent>().IsFreeze));
            Assert.False(WallManagerComponent.Instance.Animator.GetBool("IsFreeze"));
        }

        [Fact]
        public void ABubbleThawsByTheForcedExitWhenItsClipNeverRaisesFreezeExit()
        {
            StartRound();
            Score = 30;
            Assert.True(Spawned<BonusFreezeBubble>() && Spawned<BuubleSmallComponent>());
            // Animator.ClearEvents means no clip raises FreezeExit. The bubble must still thaw
            // when the freeze ends and get back a non-zero gravityScale.
            Animator.ClearEvents();

            Player.Step("hit=Hero,BonusFreezeBubble");
            var small = Live<BuubleSmallComponent>();
            Assert.True(small.IsFreeze());
            Assert.True(Until(() => !Live<BubbleManagerComponent>().IsFreeze));
            Assert.False(small.IsFreeze());
            Assert.NotEqual(0f, small.GetComponent<Rigidbody2D>().gravityScale);
        }

        [Fact]
        public void ASecondFreezeKeepsTheRoundFrozenForItsWholeTime()
        {
            StartRound();
            Score = 30;
            // The test waits until two freeze bonuses are live so that a second one is there to
            // take mid-freeze.
            Assert.True(Until(() => Object.FindObjectsOfType<BonusFreezeBubble>().Length == 2));
            Player.Step("hit=Hero,BonusFreezeBubble");
            Engine.Run(4f);
            // The second freeze is taken 4 s into the first.
            Player.Step("hit=Hero,BonusFreezeBubble");

            Engine.Run(4f);
            // Eight seconds after the first pickup the round is still frozen. This shows that the
            // second freeze runs its own full time instead of ending with the first.
            Assert.True(Live<BubbleManagerComponent>().IsFreeze);
            Assert.True(WallManagerComponent.Instance.Animator.GetBool("IsFreeze"));
            Assert.True(Until(() => !Live<BubbleManagerComponent>().IsFreeze));
        }

        [Fact]
        public void GreedyAddsFliesForAWhile()
        {
            StartRound();
            Score = 50;
            Assert.True(Spawned<BonusGreedyBubble>());

            Player.Step("hit=Hero,BonusGreedyBubble");
            // Taking the greedy bonus spawns 10 bonus flies at once, and catching one adds 1 to
            // the score.
            Assert.Equal(10, Object.FindObjectsOfType<FlyBonus>().Length);
            var score = Score;
            Player.Step("hit=Hero,FlyBonus");
            Assert.Equal(score + 1, Score);
            // A bonus fly that hits a BoxCollider2D must log nothing that mentions the
            // GameScene.Fly or GameScene.FliesManager namespaces.
            Assert.DoesNotContain("GameScene.Fl", Errors(() => Player.Step("hit=FlyBonus,BoxCollider2D")));

            // After 6 s every bonus fly is gone and achievement_leprecaun is complete.
            Engine.Run(6);
            Assert.Empty(Object.FindObjectsOfType<FlyBonus>());
            Assert.True(Achieved(GPGSIds.achievement_leprecaun));
        }

        [Fact]
        public void ATutorialStepPausesTimeUntilATapAndIsSaved()
        {
            StartRound(tutorialDone: false);
            // A pending tutorial step shows as time paused at 0 together with a click handler set
            // for the action zone. The first step's text asks for a jump.
            Assert.True(Until(() => Time.timeScale == 0f && CameraTutorialComponent.OnTutorialInGameActionZoneClick != null));
            Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Tap to jump to the other wall");

            Player.Step("CameraTutorialComponent.TutorialInGameActionZoneClick");
            // The tap completes the hero step, which saves 1 under its key and jumps the hero to
            // the right.
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialInGameKey_Hero"));
            Assert.Equal(Position.Rigth, HeroComponent.Instace.CurrentPosition);
            Assert.True(Until(() => Time.timeScale == 0f && CameraTutorialComponent.OnTutorialInGameActionZoneClick != null));
            Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Avoid the toxic goo");
            // The next, toxic, step is shown but is not saved until its own tap.
            Assert.False(PlayerPrefs.HasKey("TutorialInGameKey_Toxic"));
        }

        [Fact]
        public void WhileAStepWaitsToShowTheNextStepsTargetStaysWhereItIs()
        {
            StartRound(tutorialDone: false);
            Assert.True(Until(() => Time.timeScale == 0f && CameraTutorialComponent.OnTutorialInGameActionZoneClick != null));
            // A fly must be live before the first tap so that the check below has something to
            // look at.
            Assert.NotEmpty(Object.FindObjectsOfType<FlyAbstract>());

            // The toxic step has no target; the fly, the next step's target, is not moved to the centre meanwhile.
            Player.Step("CameraTutorialComponent.TutorialInGameActionZoneClick");
            Assert.True(Until(() => Time.timeScale == 0f && CameraTutorialComponent.OnTutorialInGameActionZoneClick != null));
            // The check treats the centre as Vector3.zero and compares exactly, so it fails only
            // if a fly sits exactly at the origin.
            Assert.DoesNotContain(Object.FindObjectsOfType<FlyAbstract>(), f => f.transform.position == Vector3.zero);
        }

        [Fact]
        public void TheTapHelpMovesItsTextOnlyUpOrDown()
        {
            StartRound(tutorialDone: false);
            CameraTutorialComponent.Instance.transform.position = new Vector3(3f, 0f, 0f);
            var tapText = CameraTutorialComponent.Instance.TapText.transform;
            // The camera is moved 3 to the right and the tap text 1 to the right before the help
            // positions the text.
            tapText.localPosition = new Vector3(1f, 0f, 0f);

            Assert.True(Until(() => tapText.localPosition.y == -334f));
            // After the help settles, y is -334 while x is still 1, so the camera's x offset never
            // reaches the text.
            Assert.Equal(1f, tapText.localPosition.x);
        }

        [Fact]
        public void PauseFromSettingsBackOrFocusLossThenResumeOrGoToTheMenu()
        {
            StartRound();
            // Opening settings mid-round pauses time at 0. The play/pause button resumes time at 1
            // and makes the game UI interactable again.
            Player.Step("SharedUiManager.SettingsClick");
            Assert.Equal(0f, Time.timeScale);
            Player.Step("ButtonPlayPauseComponent.Click");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(GameSceneManager.Instance.UiCanvasGroup.interactable);

            // Escape also pauses.
            Player.Step("key=Escape");
            Assert.Equal(0f, Time.timeScale);
            Player.Step("ButtonPlayPauseComponent.Click");
            // After resuming, losing focus pauses again, and regaining focus does not resume on
            // its own.
            Player.Step("focus=false");
            Assert.Equal(0f, Time.timeScale);
            Player.Step("focus=true");
            Assert.Equal(0f, Time.timeScale);

            // Going to the menu from the pause menu loads the menu scene and sets time back to 1.
            Player.Step("SharedUiManager.PauseMenuClick");
            Assert.True(Until(() => TestGame.Scenes().SequenceEqual(new[] { "MainScene", "MenuScene" })));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void X2AfterItsCooldownPlaysARewardedAdAndAddsTheRoundsFliesAgain()
        {
            StartRound();
            // DateTime.MinValue puts the last x2 ad far in the past, so the cooldown has passed
            // and the x2 button appears on the summary.
            Preferences.LastX2ADSTime = DateTime.MinValue;
            Score = 7;
            var summary = DieAndReachTheSummary();
            Assert.True(Until(() => summary.ButtonX2Container.activeSelf));
            var total = ScoreCounterComponent.Instance.TotalScore;

            Player.Step("SummarySceneComponent.ButtonX2Click");
            // With a round score of 7, x2 adds another 7 to the total, and the profit reads +14,
            // that is 7 plus 7.
            Assert.Equal(total + 7, ScoreCounterComponent.Instance.TotalScore);
            Assert.Equal("+14 flies", summary.Profit.text);
            Assert.False(summary.ButtonX2Container.activeSelf);
            // The stored time lies more than 10 minutes past the server-synced clock, which this
            // class's TimeServer provides, so the button stays hidden for at least that long.
            Assert.True(Preferences.LastX2ADSTime > TimeServerSyncComponet.ServerSyncDateTime.AddMinutes(10));
            Player.Step("focus=false");
            // The saved total is checked after a focus loss and already includes the extra 7.
            Assert.Equal(total + 7, PlayerPrefs.GetInt("TotalScoreKey"));
        }

        [Fact]
        public void TheSummaryShowsOnePromptInOrderAndPlayAgainStartsANewRound()
        {
            StartRound();
            Preferences.JoinOurGroupTryCount = 9;
            Preferences.RateUsTryCount = 14;
            Preferences.ChartboostCRCTryCount = 5;
            Score = 5;
            DieAndReachTheSummary();
            // After the first death only the join-group counter moves, from 9 to 10, and its
            // dialog shows. RateUsTryCount stays at 14, so one prompt is shown per summary.
            Assert.Equal(10, Preferences.JoinOurGroupTryCount);
            Assert.Equal(14, Preferences.RateUsTryCount);
            Assert.True(Live<OffersManagerComponent>().JoinOurVKGroupDialogComponent.IsShow);

            Player.Step("SummarySceneComponent.PlayClick");
            Assert.True(Until(() => GameSceneManager.Instance && GameSceneManager.Instance.IsGameRun));
            Assert.Equal(0, Score);
            // Play Again resets the score to 0, and the leaderboard lists the player's row as
            // "you!" with the last round's 5.
            Assert.Contains(Object.FindObjectsOfType<LeaderBoardUIElementComponent>(), r => r.NameTextWithPlayer.text == "you!" && r.Score == 5);
            DieAndReachTheSummary();
            Assert.Equal(15, Preferences.RateUsTryCount);
            Assert.Equal(5, Preferences.ChartboostCRCTryCount);
            Player.Step("DialogBaseComponent.OkClickAction");
            Assert.Contains(Application.OpenedUrls, u => u.StartsWith("market://"));

            Player.Step("SummarySceneComponent.PlayClick");
            Assert.True(Until(() => GameSceneManager.Instance && GameSceneManager.Instance.IsGameRun));
            DieAndReachTheSummary();
            // Only after the third death does the Chartboost counter move past 5. The Donut hero
            // stays closed throughout.
            Assert.True(Preferences.ChartboostCRCTryCount > 5);
            Assert.DoesNotContain(HeroName.Donut, Preferences.OpenedHeroes);
        }

        [Fact]
        public void BackDuringTheSummarysShopTransitionStartsNoSecondNavigation()
        {
            StartRound();
            var summary = DieAndReachTheSummary();
            var errors = Errors(() =>
            {
                // The shop transition is started and runs one frame, then Escape is pressed
                // mid-transition and Player.Settle plays on.
                summary.OnShopClick();
                Engine.Frame();
                Input.PressKey(KeyCode.Escape);
                Player.Settle();
            });
            // No logged errors, and only the shop scene above MainScene, show that the back key
            // started no second navigation.
            Assert.Equal("", errors);
            Assert.Equal(new[] { "MainScene", "HeroChosenScene" }, TestGame.Scenes());
        }

        [Fact]
        public void AdsShowTheProviderFoundReady()
        {
            TestGame.Boot(loggedIn: true);
            var vungle = Live<VungleADSComponent>();
            // Vungle's private adPlayble is cleared and LastADSIndex is set to 0, so Vungle is not
            // ready when the ad manager picks a provider.
            typeof(VungleADSComponent).GetField("adPlayble", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vungle, false);
            Preferences.LastADSIndex = 0;

            Assert.True(AdsManager.IsRewardADSReady());
            ADSShownResult? result = null;
            AdsManager.ShowADS(r => result = r);
            Engine.Run(0.1f);

            // A reward ad is still reported ready and finishes within 0.1 s through another
            // provider. Vungle's _onShown stays null because it was never handed the callback.
            Assert.Equal(ADSShownResult.Finished, result);
            Assert.Null(typeof(VungleADSComponent).GetField("_onShown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(vungle));
        }

        [Fact]
        public void ChartboostAnswersFalseWhenItShowsNothing()
        {
            TestGame.Boot(loggedIn: true);
            Preferences.ChartboostCRCTryCount = 0;
            bool? result = null;

            // The assert follows directly, so TryShow must answer false before it returns. It also
            // raises the try count from 0 to 1.
            ChartboostComponent.Instance.TryShow(r => result = r);

            Assert.False(result);
            Assert.Equal(1, Preferences.ChartboostCRCTryCount);
        }

        [Fact]
        public void SmasherAndUntouchablePostAtTheFiftiethTime()
        {
            StartRound();
            AchievenetsManagerComponent.PlayerTouch("Fly");
            AchievenetsManagerComponent.PlayerTouch("Wall");
            // Before this batch one Fly touch and one Wall touch are made. The batch then adds 49
            // ice smashes and 49 more Fly touches.
            for (var i = 0; i < 49; i++) AchievenetsManagerComponent.SmashIceBall();
            for (var i = 0; i < 49; i++) AchievenetsManagerComponent.PlayerTouch("Fly");
            // Running 0.1 s gives the posts time to land before Achieved reads them. At this point
            // neither achievement is complete.
            Engine.Run(0.1f);
            Assert.False(Achieved(GPGSIds.achievement_smasher));
            Assert.False(Achieved(GPGSIds.achievement_untouchable));

            // The 50th smash completes achievement_smasher, and one more Fly touch likewise
            // completes achievement_untouchable.
            AchievenetsManagerComponent.SmashIceBall();
            AchievenetsManagerComponent.PlayerTouch("Fly");
            Engine.Run(0.1f);
            Assert.True(Achieved(GPGSIds.achievement_smasher));
            Assert.True(Achieved(GPGSIds.achievement_untouchable));
        }

        [Fact]
        public void FliesIgnoreTagsTheTagEnumLacksAndTheHeroDiesOnce()
        {
            StartRound();
            var score = Score;
            // A fly hit by an EdgeCollider2D must log no error from the fly namespaces and must
            // leave the score unchanged.
            Assert.DoesNotContain("GameScene.Fl", Errors(() => Player.Step("hit=FlyNormal,EdgeCollider2D")));
            Assert.Equal(score, Score);

            var deaths = Preferences.DieCount;
            Player.Step("hit=Hero,PolygonCollider2D");
            Player.Step("hit=Hero,PolygonCollider2D");
            // Two goo contacts in a row add only one to DieCount.
            Assert.Equal(deaths + 1, Preferences.DieCount);
        }

        [Fact]
        public void GreedyFliesSpawnInEveryRectButTheContainersOwn()
        {
            TestGame.UseFreshData();
            var container = new GameObject("Rects", typeof(RectTransform));
            foreach (var name in new[] { "A", "B" }) new GameObject(name, typeof(RectTransform)).transform.SetParent(container.transform, false);
            // Children A and B are parented first, so the component finds them when it starts.
            container.AddComponent<GreedyFlySpawnPositionRectContainer>();
            // One frame lets the component's start-up fill the static SpawnRectTransformList. The
            // list holds A and B but not the container's own RectTransform.
            Engine.Frame();
            Assert.Equal(new[] { "A", "B" }, GreedyFlySpawnPositionRectContainer.SpawnRectTransformList.Select(r => r.name));

            var greedy = new FlyInGameGreedy();
            // Picks come in pairs and only the first of each pair is kept. Over 20 pairs with two
            // rects, those first picks must reach both names, so the first pick is not fixed.
            var firstPicks = Enumerable.Range(0, 20).Select(i =>
            {
                var first = greedy.GetRandowGreedyFlyContainer().name;
                greedy.GetRandowGreedyFlyContainer();
                return first;
            }).Distinct();
            Assert.Equal(2, firstPicks.Count());
        }
    }
}
