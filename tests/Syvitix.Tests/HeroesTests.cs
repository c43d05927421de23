/*
 * Drives the game through its hero shop, crane game, rest home and egg flows, and checks the
 * preferences, score and scene stack each flow leaves behind. Every test calls Boot first, which
 * starts a logged-in game and writes known values over the cached preferences. It then issues
 * named steps through Player and lets engine time pass with Engine.Run, Player.Settle or
 * Player.RunPaced. The helpers Live, ButtonState, CraneRound, EnterStickyHome and TimerShown read
 * live scene objects or repeat step sequences shared by several tests. A time server is served for
 * each test instance and stopped in Dispose, and rest and egg times are measured against
 * ServerSyncDateTime.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Assets.Code.Util.Purchase;
using Host;
using Servers;
using Soomla.Store;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Component.Dialogs;
using Syvitix.Assets.Code.Component.HeroChosenScene;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreview;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroChosenPreviewContainer;
using Syvitix.Assets.Code.Component.HeroChosenScene.HeroNamePanel;
using Syvitix.Assets.Code.Component.HeroChosenScene.NewActionButon;
using Syvitix.Assets.Code.Component.HeroChosenScene.ScrollList;
using Syvitix.Assets.Code.Component.SharedUi.Offers;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.StickyHomeScene;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickyHomeBacgroundSpawnArea;
using Syvitix.Assets.Code.Component.StickyHomeScene.StickyTimerLeft;
using Syvitix.Assets.Code.Component.StickyHomeScene.Uped;
using Syvitix.Assets.Code.Component.StickyMatScene.Cran;
using Syvitix.Assets.Code.Component.StickyMatScene.PrizeBoard;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using Syvitix.Assets.Code.Util.TimeUtil;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Syvitix.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which these need because they share the
    /// engine, static singletons and preferences.
    /// </summary>
    [Collection("Engine")]
    public class HeroesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own server under
        /// the time.example name, and Dispose stops it.
        /// </summary>
        private readonly TimeServer _time = TestGame.Serve(new TimeServer(), "time.example");

        public void Dispose()
        {
            _time.Stop();
        }

        private static T Live<T>() where T : Object
        {
            // Returns the first active loaded object of type T, or null when none exists, so a
            // missing scene object shows up as a null reference in the caller.
            return Object.FindObjectOfType<T>();
        }

        /// <summary>
        /// Flies become the score counter's total; opened lists heroes added to the opened set on
        /// top of whatever the boot already holds.
        /// </summary>
        private static void Boot(int flies, params HeroName[] opened)
        {
            TestGame.Boot(loggedIn: true);
            // Preferences cache their values across boots; a key missing from fresh data keeps the last test's value.
            Preferences.CurrentHeroName = HeroName.Sticky;
            // Three balls, so one crane round leaves two, as the crane test checks.
            Preferences.AvailebleStickyBalls = 3;
            // MaxValue keeps both the rest and the egg from ending unless a test sets its own end
            // time after Boot.
            Preferences.HeroRestoringCompleteDateTime = Preferences.EggCompleteDateTime = DateTime.MaxValue;
            Preferences.RestoringADSForceCount = 0;
            ScoreCounterComponent.Instance.TotalScore = flies;
            foreach (var hero in opened) Preferences.AddOpenedHero(hero);
        }

        private static NewActionButtonState ButtonState()
        {
            return Live<HeroChoasenActionButtonNewComponent>().ActionButtonState;
        }

        private static void CraneRound()
        {
            // A full paid round: move right, stop and grab, then run the engine for 8 before the
            // two hit steps report contacts with the top panel's edge collider and the grab
            // pointer's circle collider.
            Player.Step("CranComponent.StartMoveRigth");
            Player.Step("CranComponent.StopMove");
            Player.Step("CranComponent.StartGrab");
            Engine.Run(8);
            Player.Step("hit=TopPanelComponent,EdgeCollider2D");
            Player.Step("hit=StickyGrabPointerComponent,CircleCollider2D");
            // The extra run lets the round's result settle before callers read score, balls and
            // heroes.
            Engine.Run(3);
        }

        private static void EnterStickyHome()
        {
            Player.Step("MenuSceneComponent.OnShopClick");
            Player.Step("HeroChosenSceneComponent.OnStickyHomeClick");
            // Checking the stack here makes an offer dialog that blocks the home fail in the
            // helper rather than later.
            Assert.Equal(new[] { "MainScene", "StickyHomeScene" }, TestGame.Scenes());
        }

        private static TimeSpan TimerShown()
        {
            var timer = Live<StickyTimerLeftComponent>();
            // Builds the span from the hour, minute and second texts; for example 0, 59 and 30
            // give 59.5 minutes. int.Parse throws if any text is not a whole number.
            return new TimeSpan(int.Parse(timer.TextH.text), int.Parse(timer.TextM.text), int.Parse(timer.TextS.text));
        }

        [Fact]
        public void ShopScrollsToAnOpenedHeroAndSelectMakesItCurrent()
        {
            Boot(50, HeroName.Cat);
            Player.Step("MenuSceneComponent.OnShopClick");
            Assert.Equal(new[] { "MainScene", "HeroChosenScene" }, TestGame.Scenes());
            // Before any swipe the carousel shows the current hero, Sticky, so the button reads
            // Chosen.
            Assert.Equal(NewActionButtonState.Chosen, ButtonState());
            var carousel = Live<AutoScrollHeroChosebList>();
            var stops = 0;
            // Counting stop events proves that one swipe produces exactly one stop.
            carousel.OnStopScroll.AddListener(() => stops++);

            Player.Step("Swipe.By=3.1");
            Assert.Equal(1, stops);
            // After one swipe the carousel rests on a hero that is not opened, so the button
            // offers to buy it.
            Assert.Equal(NewActionButtonState.CanBuy, ButtonState());
            // Three more swipes, four in all, land on Cat, which Boot opened.
            for (var i = 0; i < 3; i++) Player.Step("Swipe.By=3.1");
            Assert.Equal(NewActionButtonState.Opened, ButtonState());
            Assert.Equal("Cat", Live<HeroNamePanelComponent>().Text.text);
            // Sticky previews are gathered from both the elements container and the
            // camera-rendered element, inactive ones included; exactly two exist, and both must be
            // hidden while another hero is centred.
            var sticky = carousel.ElementsContainer.GetComponentsInChildren<HeroChosenPreviewConmponent>(true)
                .Concat(carousel.ScrollElementCamered.GetComponentsInChildren<HeroChosenPreviewConmponent>(true)).Where(p => p.HeroName == HeroName.Sticky).ToList();
            Assert.Equal(2, sticky.Count);
            Assert.All(sticky, p => Assert.False(p.gameObject.activeSelf));

            // Selecting an opened hero makes it current and leaves the shop for the menu.
            Player.Step("HeroChosenSceneComponent.OnHeroPreviewClick");
            Assert.Equal(HeroName.Cat, Preferences.CurrentHeroName);
            Assert.Equal(new[] { "MainScene", "MenuScene" }, TestGame.Scenes());
        }

        [Fact]
        public void BuyAnswersUnpaidAndOnlyAPaidPurchaseOpensTheHero()
        {
            Boot(50);
            Player.Step("MenuSceneComponent.OnShopClick");
            Player.Step("Swipe.By=3.1");
            // Tapping buy only starts the purchase; with no payment yet the hero stays closed and
            // the button keeps its buy state.
            Player.Step("HeroChosenSceneComponent.OnBuyByInAppClick");
            Assert.DoesNotContain(HeroName.HeroAstronaut, Preferences.OpenedHeroes);
            Assert.Equal(NewActionButtonState.CanBuy, ButtonState());
            // The button text must be the store's price-and-currency string for the hero_astronaut
            // product.
            Assert.Equal(PurchaseEventHandler.MarketItems.Single(m => m.ProductId == "hero_astronaut").MarketPriceAndCurrency,
                Live<HeroChoasenActionButtonNewComponent>().GetComponentInChildren<Text>().text);

            // Completing the purchase for that product id opens the hero; Settle lets the effects
            // reach preferences and the UI.
            SoomlaStore.TestCompletePurchase("hero_astronaut", "HeroAstronaut");
            Player.Settle();
            Assert.Contains(HeroName.HeroAstronaut, Preferences.OpenedHeroes);
            Assert.Equal(HeroName.HeroAstronaut, Preferences.CurrentHeroName);
            Assert.Equal(NewActionButtonState.Chosen, ButtonState());
            var preview = Live<AutoScrollHeroChosebList>().GetMainChosenPreviewConmponent();
            // The centred preview must show its active sprite once its hero is chosen.
            Assert.Same(preview.ActiveSprite, preview.Image.sprite);
        }

        [Fact]
        public void CraneRoundSpendsTheCostAndABallAndOpensTheDrawnHero()
        {
            Boot(100);
            Player.Step("MenuSceneComponent.OnShopClick");
            Player.Step("HeroChosenSceneComponent.OnStickyMatClick");
            Assert.Equal(new[] { "MainScene", "StickyMatScene" }, TestGame.Scenes());
            // This round moves left first; the next test skips the left move and still expects the
            // following round to start.
            Player.Step("CranComponent.StartMoveLeft");
            CraneRound();

            // Worked numbers: 100 flies less the round cost of 50 leaves 50, and 3 balls less one
            // leaves 2.
            Assert.Equal(50, ScoreCounterComponent.Instance.TotalScore);
            Assert.Equal(2, Preferences.AvailebleStickyBalls);
            // Exactly one hero besides Sticky is opened after the round, and it becomes current.
            var drawn = Preferences.OpenedHeroes.Single(h => h != HeroName.Sticky);
            Assert.Equal(drawn, Preferences.CurrentHeroName);
            // The right button is enabled again, so another round can start.
            Assert.True(CranComponent.Instance.RigthButton.interactable);
        }

        [Fact]
        public void ACraneThatMissesTheLeftBorderStillStartsTheNextRound()
        {
            Boot(100);
            Player.Step("MenuSceneComponent.OnShopClick");
            Player.Step("HeroChosenSceneComponent.OnStickyMatClick");
            // There is no left move and there are no hit steps here, so the grab ends without
            // reaching its targets.
            Player.Step("CranComponent.StartMoveRigth");
            Player.Step("CranComponent.StopMove");
            Player.Step("CranComponent.StartGrab");
            Engine.Run(8);
            // Waits up to 10 for the right button to come back; RunPaced returns false if it never
            // does.
            Assert.True(Player.RunPaced(() => CranComponent.Instance.RigthButton.interactable, 10));
            Player.Step("CranComponent.StartMoveRigth");
            // Two paid rounds at 50 each: 100 - 50 - 50 = 0.
            Assert.Equal(0, ScoreCounterComponent.Instance.TotalScore);
        }

        [Fact]
        public void ARightPressWhileThePrizeBoardClosesPaysOnce()
        {
            Boot(100);
            Player.Step("MenuSceneComponent.OnShopClick");
            Player.Step("HeroChosenSceneComponent.OnStickyMatClick");
            // With the prize board opened, two right presses come 0.1 apart while it closes.
            Player.Step("PrizeBoardComponent.OpenAsync");
            CranComponent.Instance.StartMoveRigth();
            Engine.Run(0.1f);
            CranComponent.Instance.StartMoveRigth();
            Player.Settle();
            // Only one press is charged: 100 - 50 = 50, and the crane ends in its Move state.
            Assert.Equal(50, ScoreCounterComponent.Instance.TotalScore);
            Assert.Equal(CranState.Move, CranComponent.Instance.CranState);
        }

        [Fact]
        public void RestWithTwoOpenedHeroesStartsOnServerTime()
        {
            Boot(200, HeroName.Cat, HeroName.Dog);
            EnterStickyHome();
            // This swipe picks Cat as Sticky's partner, and the hero left awake, Dog, becomes
            // current.
            Player.Step("Swipe.By=7.2");
            Player.Step("StickyHomeSceneComponent.OnOkTryClick");

            Assert.Equal(new[] { HeroName.Cat, HeroName.Sticky }, Preferences.RestoringHeroNameList);
            // Worked numbers: 200 flies less a rest cost of 150 leaves 50.
            Assert.Equal(50, ScoreCounterComponent.Instance.TotalScore);
            Assert.Equal(HeroName.Dog, Preferences.CurrentHeroName);
            // The rest end is measured from the server clock, and it lies between 55 and 60
            // minutes ahead.
            var left = Preferences.HeroRestoringCompleteDateTime - TimeServerSyncComponet.ServerSyncDateTime;
            Assert.InRange(left.TotalMinutes, 55, 60);
            Assert.True(Live<UpedComponent>().Animator.GetBool("OnBot"));
            Assert.InRange(TimerShown().TotalMinutes, 55, 60);

            // Done leaves the home for the shop scene.
            Player.Step("SharedUiManager.DoneClick");
            Assert.Equal(new[] { "MainScene", "HeroChosenScene" }, TestGame.Scenes());
        }

        [Fact]
        public void AFastSwipeToAHeroNotYetLoadedPicksItForTheRest()
        {
            Boot(200, HeroName.Cat, HeroName.Dog);
            EnterStickyHome();
            // The longer swipe reaches Dog, and the select button must already be enabled even
            // though the swipe was fast.
            Player.Step("Swipe.By=10.8");
            Assert.True(Live<StickyHomeSceneComponent>().DialogSelectStickyButton.interactable);
            Player.Step("StickyHomeSceneComponent.OnOkTryClick");
            Assert.Equal(new[] { HeroName.Dog, HeroName.Sticky }, Preferences.RestoringHeroNameList);
        }

        [Fact]
        public void RestingHeroesShareASingleSpawnArea()
        {
            Boot(200, HeroName.Cat, HeroName.Dog);
            EnterStickyHome();
            var area = Live<StickyHomeBacgroundSpawnAreaComponent>();
            // Leaves one spawn area, so both resting heroes must go into it.
            area.SpawnAreas.RemoveAt(1);
            Player.Step("Swipe.By=7.2");
            // The OK step runs on a worker task and must finish within 20 seconds, so a hang fails
            // the test instead of blocking the run.
            Assert.True(Task.Run(() => Player.Step("StickyHomeSceneComponent.OnOkTryClick")).Wait(TimeSpan.FromSeconds(20)));
            // Two children, one for each resting hero.
            Assert.Equal(2, area.SpawnAreas[0].transform.childCount);
        }

        [Fact]
        public void RestPastItsEndShowsTheEggOnEntering()
        {
            Boot(0, HeroName.Cat, HeroName.Dog);
            Preferences.AddRestoringHeroe(HeroName.Cat);
            Preferences.AddRestoringHeroe(HeroName.Sticky);
            // The rest end is long past, so entering the home must finish the rest at once.
            Preferences.HeroRestoringCompleteDateTime = new DateTime(2020, 1, 1);
            EnterStickyHome();

            // The finished rest turns into an egg: its container shows, the two resting heroes
            // become its parents, the rest list empties and the timer restarts near one hour.
            Assert.True(Live<StickyHomeSceneComponent>().StickyEggContainer.activeSelf);
            Assert.Equal(new[] { HeroName.Cat, HeroName.Sticky }, Preferences.EggParentsHeroesList);
            Assert.Empty(Preferences.RestoringHeroNameList);
            Assert.InRange(TimerShown().TotalMinutes, 55, 60);
        }

        [Fact]
        public void RestEndingInStickyHomeTurnsTheTimerToTheEgg()
        {
            Boot(0, HeroName.Cat, HeroName.Dog);
            Preferences.AddRestoringHeroe(HeroName.Cat);
            Preferences.AddRestoringHeroe(HeroName.Sticky);
            // The rest ends one minute after server time, so the timer shows between 1 and 60
            // seconds.
            Preferences.HeroRestoringCompleteDateTime = TimeServerSyncComponet.ServerSyncDateTime.AddMinutes(1);
            EnterStickyHome();
            Assert.InRange(TimerShown().TotalSeconds, 1, 60);

            // Moving the end to server now makes the running home finish the rest within 5 paced
            // seconds.
            Preferences.HeroRestoringCompleteDateTime = TimeServerSyncComponet.ServerSyncDateTime;
            Assert.True(Player.RunPaced(() => Preferences.EggParentsHeroesList.Any(), 5));
            Player.Settle();
            Assert.True(Live<StickyHomeSceneComponent>().StickyEggContainer.activeSelf);
            Assert.InRange(TimerShown().TotalMinutes, 55, 60);
        }

        [Fact]
        public void EggPastItsEndHatchesANewHero()
        {
            Boot(200, HeroName.Cat, HeroName.Dog);
            Preferences.AddEggParentsHeroe(HeroName.Cat);
            Preferences.AddEggParentsHeroe(HeroName.Sticky);
            Preferences.EggCompleteDateTime = new DateTime(2020, 1, 1);
            EnterStickyHome();
            // The egg end is long past; the wait gives the home time to hatch it.
            Player.Step("wait=2");

            Assert.Empty(Preferences.EggParentsHeroesList);
            // The hatched hero is the single opened hero other than Sticky, Cat and Dog, and it
            // must be Lemur or Dino.
            var hatched = Preferences.OpenedHeroes.Except(new[] { HeroName.Sticky, HeroName.Cat, HeroName.Dog }).Single();
            Assert.Contains(hatched, new[] { HeroName.Lemur, HeroName.Dino });
            var area = Live<StickyHomeBacgroundSpawnAreaComponent>();
            Assert.True(area.SpawnedFromEggStickyAreaNewLabel.activeSelf);
            // The child's name is the hero name plus Sticky(Clone), the suffix Unity's Instantiate
            // gives to copies.
            Assert.Equal(hatched + "Sticky(Clone)", area.SpawnedFromEggStickyArea.transform.GetChild(0).name);
        }

        [Fact]
        public void EggTapsAndARewardedAdShortenTheEgg()
        {
            Boot(200, HeroName.Cat, HeroName.Dog);
            Preferences.AddEggParentsHeroe(HeroName.Cat);
            Preferences.AddEggParentsHeroe(HeroName.Sticky);
            Preferences.EggCompleteDateTime = TimeServerSyncComponet.ServerSyncDateTime.AddHours(1);
            EnterStickyHome();
            var end = Preferences.EggCompleteDateTime;

            // Two taps together take one second off the end, and the force button then takes 15
            // more minutes; for example an end of 12:00:00 becomes 11:59:59, then 11:44:59.
            Live<StickyHomeSceneComponent>().OnEggClick();
            Live<StickyHomeSceneComponent>().OnEggClick();
            Assert.Equal(end - TimeSpan.FromSeconds(1), Preferences.EggCompleteDateTime);
            Player.Step("StickyHomeSceneComponent.OnForceButtonClick");
            Assert.Equal(end - TimeSpan.FromSeconds(1) - TimeSpan.FromMinutes(15), Preferences.EggCompleteDateTime);
        }

        [Fact]
        public void ShortOfFliesBallsOrHeroesTheShopOffersAndStays()
        {
            // Ten flies cannot pay for the crane or a rest, and with only Sticky and Cat opened
            // the home has too few heroes to rest.
            Boot(10, HeroName.Cat);
            Player.Step("MenuSceneComponent.OnShopClick");
            var offers = Live<OffersManagerComponent>();
            // Each step must show the given offer dialog while the scene stack stays on the shop;
            // ending the dialog's offer animation readies it for the next step.
            Action<string, DialogBaseComponent> offered = (step, dialog) =>
            {
                Player.Step("HeroChosenSceneComponent." + step);
                Assert.True(dialog.IsShow);
                Assert.Equal(new[] { "MainScene", "HeroChosenScene" }, TestGame.Scenes());
                dialog.ButFliesOfferAnimationEnd();
            };
            offered("OnStickyMatClick", offers.HaventFliesComponent);
            offered("OnStickyHomeClick", offers.HaventStickysToRestComponent);
            // With Dog added there are enough heroes, so the answer becomes the lack of flies.
            Preferences.AddOpenedHero(HeroName.Dog);
            offered("OnStickyHomeClick", offers.HaventFliesToRestComponent);
            // Enough flies but no balls: the crane answers that new balls must be waited for.
            ScoreCounterComponent.Instance.TotalScore = 100;
            Preferences.AvailebleStickyBalls = 0;
            offered("OnStickyMatClick", offers.WaitNewStickyBalls);
        }

        [Fact]
        public void LastBallSpentTheOfferClosesTheMat()
        {
            Boot(100);
            // One ball, so the round spends the last one.
            Preferences.AvailebleStickyBalls = 1;
            Player.Step("MenuSceneComponent.OnShopClick");
            Player.Step("HeroChosenSceneComponent.OnStickyMatClick");
            CraneRound();
            var offer = Live<OffersManagerComponent>().WaitNewStickyBalls;
            Assert.Equal(0, Preferences.AvailebleStickyBalls);
            Assert.True(offer.IsShow);

            // OK on the offer returns to the shop once settled.
            offer.OkClickAction();
            Player.Settle();
            Assert.Equal(new[] { "MainScene", "HeroChosenScene" }, TestGame.Scenes());
        }
    }
}
