/*
 * Runs the sticky mat scene's one tutorial step, StickymatStartPlay, through the menu tutorial
 * manager's hooks, and throws for any other tutorial name. Clicking the step's action zone passes
 * null to the tutorial camera, starts the cran if it is waiting, marks the step shown and resumes
 * time.
 */
using System;
using Syvitix.Assets.Code.Component.MenuScene.TutorialManagerMenu;
using Syvitix.Assets.Code.Component.StickyMatScene.Cran;
using Syvitix.Assets.Code.Component.MainScene.TutorialShared;
using Syvitix.Assets.Code.Component.SharedUi.CameraTutorialShared;
using UnityEngine;

namespace Syvitix.Assets.Code.Component.StickyMatScene.TutorilaStickymatManager
{
    public class TutorialStickyMatManagerComponent : TutorialManagerMenuComponent
    {
        protected override bool TryInitTutorial(TutorialSharedName tutorialInGame)
        {
            switch (tutorialInGame)
            {
                case TutorialSharedName.StickymatStartPlay:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException("tutorialInGame", tutorialInGame, null);
            }
        }

        protected override void OnTutorialActionZoneClick(TutorialSharedName tutorialInGame)
        {
            CameraTutorialSharedComponent.ShowTutorialInGame(null);
            switch (tutorialInGame)
            {
                case TutorialSharedName.StickymatStartPlay:
                    // ReadyToPlay runs only from WaitPlay, so a click in any other cran state just
                    // closes the tutorial.
                    if (CranComponent.Instance.CranState == CranState.WaitPlay)
                        CranComponent.Instance.ReadyToPlay(true);
                    MarkTutorialAsShowed(tutorialInGame);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("tutorialInGame", tutorialInGame, null);
            }
            // Sets time to normal speed after the step.
            Time.timeScale = 1f;
            _isStepActive = false;
        }
    }
}
