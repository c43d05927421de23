/*
 * Decides which hero-scene tutorials may start and handles a tap on the tutorial's action zone.
 * HeroShop never starts here, HeroCatchNavigationToStickymat starts under conditions below, and
 * any other name throws. Tapping the zone opens the sticky mat, marks both tutorials as shown,
 * restores time scale to 1 and clears the active-step flag.
 */
using System;
using System.Linq;
using Syvitix.Assets.Code.Component.MainScene.TutorialShared;
using Syvitix.Assets.Code.Component.MenuScene.TutorialManagerMenu;
using Syvitix.Assets.Code.Component.SharedUi.CameraTutorialShared;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.Difficulties;
using UnityEngine;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.HeroChosenScene.TutorialManagerHeroChosen
{
    public class TutorialmanagerHeroChosenComponent : TutorialManagerMenuComponent
    {
        protected override bool TryInitTutorial(TutorialSharedName tutorialInGame)
        {
            switch (tutorialInGame)
            {
                case TutorialSharedName.HeroShop:
                    return false;
                case TutorialSharedName.HeroCatchNavigationToStickymat:
                    var notOpenedHeros = HeroNameExtensions.GetHeroNameList()
                        .Except(PreferencesUtil.Preferences.OpenedHeroes).ToList();
                    // Starts only if some hero is still unopened and the total score is at least
                    // the sticky mat cost; e.g. a score of 90 against a cost of 100 gives false.
                    return notOpenedHeros.Any() && !(ScoreCounterComponent.Instance.TotalScore <
                                                     DifficultiesUtil.GetStickyMatCost());
            }

            throw new ArgumentOutOfRangeException("tutorialInGame", tutorialInGame, null);
        }

        protected override void OnTutorialActionZoneClick(TutorialSharedName tutorialInGame)
        {
            CameraTutorialSharedComponent.ShowTutorialInGame();
            switch (tutorialInGame)
            {
                case TutorialSharedName.HeroCatchNavigationToStickymat:
                    HeroChosenSceneComponent.Instance.OnStickyMatClick();
                    MarkTutorialAsShowed(tutorialInGame);
                    // HeroShop is marked as shown together with the step just completed.
                    MarkTutorialAsShowed(TutorialSharedName.HeroShop);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("tutorialInGame", tutorialInGame, null);
            }

            // Set back to 1 and the step flag cleared only after a handled name; unknown names
            // throw before reaching this.
            Time.timeScale = 1;
            _isStepActive = false;
        }
    }
}
