/*
 * Boots the game from fresh data against controllable time and promo-code servers, then checks the
 * menu, free gift, sticky-ball offer, notifications, settings, promo codes, score posting and the
 * server clock. Boot writes known preferences and lets a test override them through a seed
 * callback that receives the server time. It then starts the player, waits for the menu walls and
 * returns that server time, which asserts compare against with two minutes of slack.
 * ShiftedTimeServer's Offset sets how far the served clock sits from the machine's, and some tests
 * set it before Boot.
 */
using System;
using System.Globalization;
using System.Linq;
using Assets.Code.Component.MenuScene.GiftButton;
using Host;
using Servers;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.MenuScene;
using Syvitix.Assets.Code.Component.MusicManager;
using Syvitix.Assets.Code.Component.Promo;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.SoundManager;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Syvitix.Tests
{
    [Collection("Engine")]
    public class MenuAndSettingsTests : IDisposable
    {
        /// <summary>A time server whose clock runs Offset away from this machine's.</summary>
        private class ShiftedTimeServer : HttpServer
        {
            /// <summary>
            /// Read on every request, so setting it before Boot is enough for the game's first
            /// sync.
            /// </summary>
            public TimeSpan Offset;

            protected override string Handle(string method, string path, string body)
            {
                // Answers /time with UTC now plus Offset in the round-trip o format, so a two-day
                // Offset serves a time two days ahead; any other path gets null.
                return path == "/time" ? (DateTime.UtcNow + Offset).ToString("o", CultureInfo.InvariantCulture) : null;
            }
        }

        private class RecordingScoreEcho : ScoreEchoServer
        {
            /// <summary>
            /// Holds the most recent request body, overwritten by each request.
            /// </summary>
            public string Body;

            protected override string Handle(string method, string path, string body)
            {
                Body = body;
                return base.Handle(method, path, body);
            }
        }

        /// <summary>
        /// Built per test instance, and both servers are stopped in Dispose.
        /// </summary>
        private readonly ShiftedTimeServer _timeServer = TestGame.Serve(new ShiftedTimeServer(), "time.example");
        private readonly PromocodeServer _promoServer = TestGame.Serve(new PromocodeServer(), "promocode.example");

        public void Dispose()
        {
            _timeServer.Stop();
            _promoServer.Stop();
        }

        /// <summary>Starts logged in on fresh data seeded as a player who has seen the menu now (server time); returns that time.</summary>
        private DateTime Boot(Action<DateTime> seed = null)
        {
            TestGame.UseFreshData();
            // Both static flags are set through reflection with a null target, so each boot starts
            // unsynced and with writable preferences.
            typeof(TimeServerSyncComponet).GetProperty("IsSync").SetValue(null, false);
            typeof(Preferences).GetProperty("IsReadOnly").SetValue(null, false);
            // The time the shifted server will report.
            var server = DateTime.Now + _timeServer.Offset;
            Preferences.TotalScore = 50;
            // The gift is due an hour from now, so by default it is not ready.
            Preferences.NextGrabFreeGiftTime = server.AddHours(1);
            Preferences.LastStickyBallRestoreDate = server;
            Preferences.NotificationsData = "";
            Preferences.MusicVolume = Preferences.EffectsVolume = 1f;
            Preferences.IsWallScrollEnable = true;
            Preferences.RemoveRestoringHeroes();
            Preferences.RemoveEggParentsHeroes();
            // Rest and egg completion are stored as MaxValue ticks, so neither ends unless the
            // seed changes them.
            PlayerPrefs.SetString("RestoringCompleteDate", DateTime.MaxValue.Ticks.ToString());
            PlayerPrefs.SetString("PreferencesEggCompleteTime", DateTime.MaxValue.Ticks.ToString());
            // The seed runs last, so it can override any value above.
            if (seed != null) seed(server);
            // Dialogs answer NO by default, so a back key shows the quit prompt without quitting.
            MobileNativeDialog.NextAnswer = MNDialogResult.NO;
            VkPlugin.VkSender.LoggedIn = true;
            Player.Start();
            // The boot keeps input on while it loads the menu: wait for the walls to open on it.
            Engine.RunUntil(() => WallManagerComponent.Instance.ISOpen, 20);
            return server;
        }

        private static bool GiftReady()
        {
            // Reads ReadyToGrab from the gift button's child animator, searching inactive children
            // too.
            return Object.FindObjectOfType<GiftButtonComponent>().GetComponentInChildren<Animator>(true).GetBool("ReadyToGrab");
        }

        private static NotificationParams[] Scheduled(string header)
        {
            return NotificationService.Scheduled.Where(n => n.Header == header).ToArray();
        }

        [Fact]
        public void MenuTakesTheTimeServersClock()
        {
            // Three days ahead, so only a value taken from the server can fall within two minutes
            // of server.
            _timeServer.Offset = TimeSpan.FromDays(3);
            var server = Boot();

            Assert.True(TimeServerSyncComponet.IsSync);
            Assert.InRange(TimeServerSyncComponet.ServerSyncDateTime, server, server.AddMinutes(2));
            Assert.InRange(MenuSceneComponent.Instance._ServerDateTime.Value, server, server.AddMinutes(2));
        }

        [Fact]
        public void ReadyGiftGrabAddsFliesAndSetsTheNextGiftAndItsNotification()
        {
            // The gift was due a minute ago; RunPaced waits up to 4 for the button to show it
            // ready.
            var server = Boot(now => Preferences.NextGrabFreeGiftTime = now.AddMinutes(-1));
            Assert.True(Player.RunPaced(GiftReady, 4));

            Player.Step("GiftButtonComponent.OnGiftButtonClick");
            // Losing focus is what schedules the gift notification.
            Player.Step("focus=false");

            // Worked numbers: 50 flies plus the gift's 50 gives 100, and the next gift is four
            // hours after server now.
            Assert.Equal(100, ScoreCounterComponent.Instance.TotalScore);
            Assert.Equal(1, Preferences.FreeGiftNumber);
            Assert.InRange(Preferences.NextGrabFreeGiftTime, server.AddHours(4), server.AddHours(4).AddMinutes(2));
            Assert.False(GiftReady());
            Assert.NotEmpty(Scheduled("Free gift"));
            Assert.All(Scheduled("Free gift"), n => Assert.Equal("Your free flies are waiting!", n.Text));
        }

        [Fact]
        public void ClosingTheGiftWaitDialogGivesBackTheMenusBack()
        {
            Boot();
            Player.Step("GiftButtonComponent.OnGiftButtonClick");
            Assert.True(Object.FindObjectOfType<OffersManagerComponent>().WaitFreeGiftDialogComponent.IsShow);
            // OK closes the wait dialog; the Escape with a YES answer must then quit, showing the
            // back key works again.
            Player.Step("DialogBaseComponent.OkClickAction");
            Assert.False(Object.FindObjectOfType<OffersManagerComponent>().WaitFreeGiftDialogComponent.IsShow);

            Player.Step("answer=YES");
            Player.Step("key=Escape");

            Assert.True(Application.IsQuitting);
        }

        [Fact]
        public void MenuOffersNewStickyBallsAndOkOpensTheStickyMat()
        {
            Boot(now =>
            {
                // The last restore was seven hours back and no balls are left, so Boot must refill
                // to three and show the new-balls offer.
                Preferences.LastStickyBallRestoreDate = now.AddHours(-7);
                Preferences.AvailebleStickyBalls = 0;
            });
            Assert.True(Object.FindObjectOfType<OffersManagerComponent>().NewStickyballsDialogComponent.IsShow);
            Assert.Equal(3, Preferences.AvailebleStickyBalls);

            Player.Step("DialogBaseComponent.OkClickAction");

            Assert.Equal(new[] { "MainScene", "StickyMatScene" }, TestGame.Scenes());
        }

        [Fact]
        public void FocusLossSchedulesTranslatedNotificationsAndFocusCancelsThem()
        {
            var server = Boot();
            // An egg notification due two hours on.
            NotificationManager.Instance.UpdateNotification(NotificationType.EggCommplete, server.AddHours(2));

            Player.Step("focus=false");
            var egg = Scheduled("Egg is ready");
            Assert.NotEmpty(egg);
            Assert.All(egg, n => Assert.Equal("A new hero is hatching!", n.Text));
            Assert.True(NotificationService.IsRunning);

            // Regaining focus clears every scheduled notification and stops the service.
            Player.Step("focus=true");
            Assert.Empty(NotificationService.Scheduled);
            Assert.False(NotificationService.IsRunning);
        }

        [Fact]
        public void SlidersChangeWhatPlaysAndDoneSavesThemWithTheToggle()
        {
            Boot();
            Player.Step("SharedUiManager.SettingsClick");
            Player.Step("SettingsControls.Music=30");
            Player.Step("SettingsControls.Effects=20");
            Player.Step("SettingsControls.Scroll=false");

            // Slider values over 100 set what plays at once, so 30 gives 0.3, while the saved
            // music volume stays 1 until Done.
            Assert.Equal(0.3f, Object.FindObjectOfType<Music>().GetComponent<AudioSource>().volume, 3);
            Sound.PlaySound(SoundTheme.ButtonClick);
            // Reads the last AudioSource on the Sound object after the click sound is played.
            Assert.Equal(0.2f, Object.FindObjectOfType<Sound>().GetComponents<AudioSource>().Last().volume, 3);
            Assert.Equal(1f, Preferences.MusicVolume);

            Player.Step("SharedUiManager.DoneClick");

            Assert.Equal(new[] { "MainScene", "MenuScene" }, TestGame.Scenes());
            Assert.Equal(0.3f, Preferences.MusicVolume, 3);
            Assert.Equal(0.2f, Preferences.EffectsVolume, 3);
            Assert.False(Preferences.IsWallScrollEnable);
        }

        [Fact]
        public void SettingsAboutAndExit()
        {
            Boot();
            Player.Step("SharedUiManager.SettingsClick");
            Player.Step("SettingsSceneComponent.AboutClick");
            Assert.Equal(new[] { "MainScene", "AboutScene" }, TestGame.Scenes());
            Player.Step("SharedUiManager.DoneClick");
            Assert.Equal(new[] { "MainScene", "SettingsScene" }, TestGame.Scenes());

            Player.Step("SettingsSceneComponent.OnExitClick");

            Assert.True(Application.IsQuitting);
        }

        [Fact]
        public void ResetDeletesAllSavedDataAndQuits()
        {
            Boot();
            // A saved value that reset must remove.
            Preferences.HighScore = 12;
            Player.Step("SharedUiManager.SettingsClick");

            Player.Step("SettingsSceneComponent.OnReset");

            Assert.True(Application.IsQuitting);
            // The preferences file must hold an empty JSON object, so no key is left.
            Assert.Equal("{}", System.IO.File.ReadAllText(PlayerPrefs.FilePath));
        }

        [Fact]
        public void PromoCodeFromTheServerUnlocksItsHeroAndOpensTheShop()
        {
            Boot();
            Player.Step("SharedUiManager.SettingsClick");
            Player.Step("input=STANDINDOG");
            // Typing alone does not submit; ending input with the code sends it.
            Player.Step("SettingsSceneComponent.PromocodeInputEnd=STANDINDOG");

            Assert.Contains(HeroName.Dog, Preferences.OpenedHeroes);
            Assert.Equal(HeroName.Dog, Preferences.CurrentHeroName);
            Assert.Contains("HeroChosenScene", TestGame.Scenes());
        }

        [Fact]
        public void LocalPromoCodeOpensAbout()
        {
            Boot();
            Player.Step("SharedUiManager.SettingsClick");
            Player.Step("input=230391");
            // This code opens About instead of unlocking a hero.
            Player.Step("SettingsSceneComponent.PromocodeInputEnd=230391");

            Assert.Equal(new[] { "MainScene", "AboutScene" }, TestGame.Scenes());
        }

        [Fact]
        public void MenuBackAsksAndOnlyYesQuits()
        {
            Boot();
            // Boot's NO answer keeps the game running after the first back press.
            Player.Step("key=Escape");
            Assert.False(Application.IsQuitting);
            Assert.Equal(new[] { "MainScene", "MenuScene" }, TestGame.Scenes());

            Player.Step("answer=YES");
            Player.Step("key=Escape");

            Assert.True(Application.IsQuitting);
        }

        [Fact]
        public void PostResultPostsTheScoreToTheEcho()
        {
            var echo = new RecordingScoreEcho();
            // A recording echo on a free port takes over localhost only for this test; finally
            // restores the shared echo port and stops it even if Boot or posting throws.
            echo.Start(TestGame.FreePort());
            HostMap.Set("localhost", echo.Port);
            try
            {
                Boot();
                PromoComponent.PostResult(321);
                Player.Settle();
            }
            finally
            {
                HostMap.Set("localhost", Servers.Program.ScoreEchoPort);
                echo.Stop();
            }

            // The exact JSON body the game posted.
            Assert.Equal("{\"UserName\":\"testName\",\"Score\":321}", echo.Body);
        }

        [Fact]
        public void TickerFirstTickCarriesAboutASecond()
        {
            TimeSpan? first = null;
            // Keeps only the first tick's span.
            UnityEngine.Events.UnityAction<TimeSpan> listener = span => { if (first == null) first = span; };
            // Added before Boot so the first tick is caught; removed in finally because the event
            // is static and would otherwise fire into later tests.
            TimeTicker.OnSecondsTick.AddListener(listener);
            try
            {
                Boot();
                Assert.True(Player.RunPaced(() => first != null, 4));
            }
            finally
            {
                TimeTicker.OnSecondsTick.RemoveListener(listener);
            }

            Assert.InRange(first.Value, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(5));
        }

        // The rules beneath: notification times and repeats, gift timing on server time, the server clock, promo answers, sliders.

        /// <summary>The delays the first time and its 3 repeats 6 h apart get: none within 15 min, none before 8:00.</summary>
        private static int[] ExpectedDelays(DateTime first)
        {
            // Worked example: with now at 10:00 and first at 10:05, 10:05 is dropped as sooner
            // than 15 minutes, 16:05 and 22:05 are kept (21900 and 43500 seconds), and 04:05 the
            // next day is dropped for its hour.
            var now = DateTime.Now;
            return Enumerable.Range(0, 4).Select(i => first.AddHours(6 * i))
                .Where(t => t >= now.AddMinutes(15) && t.Hour >= 8).Select(t => (int)(t - now).TotalSeconds).ToArray();
        }

        [Fact]
        public void NotificationRepeatsEverySixHoursSkippingSoonAndNightTimes()
        {
            Boot();
            var first = DateTime.Now.AddMinutes(5);
            NotificationManager.Instance.UpdateNotification(NotificationType.HeroesRestored, first);

            Player.Step("focus=false");

            var expected = ExpectedDelays(first);
            var actual = Scheduled("Heroes rested").Select(n => n.DelayInSeconds).ToArray();
            Assert.NotEmpty(actual);
            Assert.Equal(expected.Length, actual.Length);
            // Pairs expected and actual delays in order; each actual may sit up to 5 seconds below
            // or 1 above, covering time passed between the game's scheduling and this method's own
            // now.
            Assert.All(expected.Zip(actual), p => Assert.InRange(p.Second, p.First - 5, p.First + 1));
        }

        [Fact]
        public void NotificationScheduleSurvivesARestart()
        {
            Boot();
            NotificationManager.Instance.UpdateNotification(NotificationType.EggCommplete, DateTime.Now.AddHours(20));
            // Quits, resets the engine and starts again without Boot, so only saved data carries
            // the schedule over.
            Player.Quit();

            Engine.Reset();
            Player.Start();
            Player.Step("focus=false");

            Assert.NotEmpty(Scheduled("Egg is ready"));
        }

        [Fact]
        public void RestDoneOffersTheStickyHomeAndDropsTheRestNotification()
        {
            Boot(now =>
            {
                Preferences.AddRestoringHeroe(HeroName.Sticky);
                Preferences.AddRestoringHeroe(HeroName.Dog);
                // The rest finished a minute ago, and a saved rest notification sits three hours
                // ahead in the notification JSON.
                PlayerPrefs.SetString("RestoringCompleteDate", now.AddMinutes(-1).Ticks.ToString());
                Preferences.NotificationsData = "{\"HeroesRestored\":{\"notificationDateTimes\":[\"" + now.AddHours(3).ToString("o") + "\"]}}";
            });
            Assert.True(Object.FindObjectOfType<OffersManagerComponent>().HeroesRestedAndLeftEggDialogComponent.IsShow);

            Player.Step("focus=false");
            // The finished rest drops its own notification, and an egg notification takes its
            // place.
            Assert.Empty(Scheduled("Heroes rested"));
            Assert.NotEmpty(Scheduled("Egg is ready"));
            Player.Step("focus=true");

            Player.Step("DialogBaseComponent.OkClickAction");
            Assert.Equal(new[] { "MainScene", "StickyHomeScene" }, TestGame.Scenes());
        }

        [Fact]
        public void GiftWaitsForServerTimeNotTheDeviceClock()
        {
            // The server is a day behind the device, so a gift time taken from the device clock a
            // minute ago is still a day ahead on server time.
            _timeServer.Offset = TimeSpan.FromDays(-1);
            Boot(now => Preferences.NextGrabFreeGiftTime = DateTime.Now.AddMinutes(-1));
            // The gift is not ready within 1.5 paced seconds, and a click pays nothing and shows
            // the wait dialog instead.
            Assert.False(Player.RunPaced(GiftReady, 1.5f));

            Player.Step("GiftButtonComponent.OnGiftButtonClick");

            Assert.Equal(50, ScoreCounterComponent.Instance.TotalScore);
            Assert.True(Object.FindObjectOfType<OffersManagerComponent>().WaitFreeGiftDialogComponent.IsShow);
        }

        [Fact]
        public void FirstGiftIsDueFourHoursAfterServerNow()
        {
            _timeServer.Offset = TimeSpan.FromDays(2);
            // MinValue makes the menu set the gift four hours after server now; with a two-day
            // offset only the server clock fits the range.
            var server = Boot(now => Preferences.NextGrabFreeGiftTime = DateTime.MinValue);

            Assert.InRange(Preferences.NextGrabFreeGiftTime, server.AddHours(4), server.AddHours(4).AddMinutes(2));
        }

        [Fact]
        public void ServerClockRunsAfterFocusComesBackAndWhilePaused()
        {
            Boot();
            Player.Step("focus=false");
            // Focus coming back must sync the clock again.
            Player.Step("focus=true");
            Assert.True(TimeServerSyncComponet.IsSync);
            var before = TimeServerSyncComponet.ServerSyncDateTime;

            // With timeScale 0 the engine runs 10 seconds, and the server clock must still move 9
            // to 12 seconds, so it does not follow scaled game time.
            Time.timeScale = 0;
            Engine.Run(10);
            Time.timeScale = 1;

            Assert.InRange(TimeServerSyncComponet.ServerSyncDateTime - before, TimeSpan.FromSeconds(9), TimeSpan.FromSeconds(12));
        }

        [Fact]
        public void PromoServerAnswersUnknownUsedAndUnreachable()
        {
            Boot();
            Player.Step("SharedUiManager.SettingsClick");
            EnterPromoCode("NOSUCHCODE");
            // An unknown code shows the wrong-code message, and Escape closes it.
            Assert.Equal("Wrong promo code", Object.FindObjectOfType<DialogConfirmComponent>().ContentText.text);
            Player.Step("key=Escape");
            EnterPromoCode("STANDINFROG");
            Assert.Contains("HeroChosenScene", TestGame.Scenes());

            // A second Boot resets the game's data but keeps the same promo server, which answers
            // that STANDINFROG is used.
            Boot();
            Player.Step("SharedUiManager.SettingsClick");
            EnterPromoCode("STANDINFROG");
            Assert.Equal("Promo code already used", Object.FindObjectOfType<DialogConfirmComponent>().ContentText.text);
            Player.Step("key=Escape");
            // With the server stopped, the game asks for a stable connection and Worm stays
            // closed.
            _promoServer.Stop();
            EnterPromoCode("STANDINWORM");
            Assert.True(Object.FindObjectOfType<OffersManagerComponent>().NeedStableInternetDialogComponent.IsShow);
            Assert.DoesNotContain(HeroName.Worm, Preferences.OpenedHeroes);
        }

        private static void EnterPromoCode(string code)
        {
            Player.Step("input=" + code);
            Player.Step("SettingsSceneComponent.PromocodeInputEnd=" + code);
        }

        [Fact]
        public void FirstSliderMoveChangesTheVolumeAndLeavingForAboutKeepsIt()
        {
            // Starting from zero, the first move must be heard at once.
            Boot(now => Preferences.MusicVolume = 0f);
            Player.Step("SharedUiManager.SettingsClick");
            Player.Step("SettingsControls.Music=50");
            Assert.Equal(0.5f, Object.FindObjectOfType<Music>().GetComponent<AudioSource>().volume, 3);

            // Leaving for About saves the slider's value just as Done does.
            Player.Step("SettingsSceneComponent.AboutClick");

            Assert.Equal(0.5f, Preferences.MusicVolume, 3);
        }
    }
}
