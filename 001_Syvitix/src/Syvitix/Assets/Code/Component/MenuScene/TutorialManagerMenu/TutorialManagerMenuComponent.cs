/*
 * Runs the menu scene's tutorials one at a time. On each FixedUpdate while the walls are open, it
 * picks the first tutorial of the scene that was not started in this session and is not marked
 * complete in preferences. If TryInitTutorial accepts it, the tutorial is shown after a delay and
 * the game is frozen with timeScale 0 until the player clicks its action zone. _isStepActive
 * blocks a second tutorial while one is showing. The component disables itself at Start when every
 * tutorial of the scene is already complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvitix;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.MainScene.TutorialShared;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Scene;
using UnityEngine;
using UnityEngine.UI;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;


namespace Syvitix.Assets.Code.Component.MenuScene.TutorialManagerMenu
{
    public class TutorialManagerMenuComponent : MonoBehaviour
    {
        public Scene SceneName;
        public GameObject NewHeroInShopLabel;


        /// <summary>
        /// The delay before the action-zone click is wired up. It is measured with DateTime.Now, so
        /// it still passes while timeScale is 0.
        /// </summary>
        public static int DelayMiliSecondsForTutorialActionInit = 300;

        /// <summary>
        /// True from the moment a tutorial is accepted until its action zone is clicked or
        /// ShowTutorial aborts.
        /// </summary>
        protected bool _isStepActive;

        /// <summary>
        /// Tutorials already started by this component. They are kept only in memory, so they reset
        /// with the component.
        /// </summary>
        protected readonly HashSet<TutorialSharedName> _initedTutorialas = new HashSet<TutorialSharedName>();

        void Start()
        {
            // A disabled MonoBehaviour gets no FixedUpdate, so a completed scene never runs the
            // selection loop.
            enabled = !IsTutorialComplete();
        }


        protected bool IsTutorialComplete()
        {
            var tutorialsInGame = SceneName.GetTutorialListByGameScene();

            // TrueForAll returns true for an empty list, so a scene with no tutorials also counts
            // as complete.
            return tutorialsInGame.TrueForAll(s => PreferencesUtil.Preferences.CompletedTutorialSharedNameList.Contains(s));
        }

        void FixedUpdate()
        {
            if (!WallManagerComponent.Instance.ISOpen)
            {
                return;
            }


            // Except keeps the order of the scene's list and drops duplicates, so First picks the
            // earliest pending tutorial.
            var tutorialForInit = SceneName.GetTutorialListByGameScene().Except(_initedTutorialas)
                .Except(GetCompletedTutorialInGames()).ToList();

            var tutorialInGame = tutorialForInit.Any() ? tutorialForInit.First() : (TutorialSharedName?) null;

            if (!tutorialInGame.HasValue)
            {
                return;
            }

            // Called on every tick that has a pending tutorial, even while a step is already
            // active.
            InitGameStateForTutorial(tutorialInGame.Value);

            if (_isStepActive)
            {
                return;
            }

            _isStepActive = TryInitTutorial(tutorialInGame.Value);

            if (_isStepActive)
            {
                StartCoroutine(ShowTutorial(tutorialInGame.Value));

                _initedTutorialas.Add(tutorialInGame.Value);
            }
        }

        protected IEnumerable<TutorialSharedName> GetCompletedTutorialInGames()
        {
            return PreferencesUtil.Preferences.CompletedTutorialSharedNameList;
        }

        protected void MarkTutorialAsShowed(TutorialSharedName tutorialSharedName)
        {
            PreferencesUtil.Preferences.AddCompleteTutorialInGmae(tutorialSharedName);
        }

        protected virtual void InitGameStateForTutorial(TutorialSharedName tutorialInGame)
        {
        }

        /// <summary>
        /// HeroCatchNavigationToStickymat always returns false, so it stays pending and is checked
        /// again each tick. HeroShop is accepted only while the new-hero label is active. Any other
        /// value throws.
        /// </summary>
        protected virtual bool TryInitTutorial(TutorialSharedName tutorialInGame)
        {
            switch (tutorialInGame)
            {
                case TutorialSharedName.HeroCatchNavigationToStickymat:
                    return false;
                case TutorialSharedName.HeroShop:
                    return NewHeroInShopLabel.gameObject.activeSelf;
                default:
                    throw new ArgumentOutOfRangeException("tutorialInGame", tutorialInGame, null);
            }
        }



        protected virtual IEnumerator ShowTutorial(TutorialSharedName tutorialShared)
        {
            // WaitForSeconds uses scaled time, which still runs because timeScale is set to 0 only
            // after this wait.
            yield return new WaitForSeconds(tutorialShared.GetDelayBeforeCameraShow());
            // Left during the delay: not shown over the transition (it would freeze it); tried
            // again once the walls open.
            if (!WallManagerComponent.Instance.ISOpen)
            {
                _isStepActive = false;
                _initedTutorialas.Remove(tutorialShared);
                yield break;
            }

            SharedUi.CameraTutorialShared.CameraTutorialSharedComponent.ShowTutorialInGame(tutorialShared);

            StartCoroutine(SubscribleTutorialActionClickAsync(tutorialShared));

            // Pausing scaled time freezes the scene until OnTutorialActionZoneClick sets it back
            // to 1.
            Time.timeScale = 0;
        }

        protected IEnumerator SubscribleTutorialActionClickAsync(TutorialSharedName tutorialInGame)
        {
            // Clearing the handler first means a click during the delay does nothing.
            SharedUi.CameraTutorialShared.CameraTutorialSharedComponent.OnTutorialInGameActionZoneClick = null;

            var startTime = DateTime.Now;

            // WaitForSeconds would never finish while timeScale is 0, so the loop checks
            // wall-clock time each frame. With 300 it waits about 0.3 s.
            while (DateTime.Now - startTime < TimeSpan.FromMilliseconds(DelayMiliSecondsForTutorialActionInit))
            {
                yield return new WaitForEndOfFrame();
            }
            SharedUi.CameraTutorialShared.CameraTutorialSharedComponent.OnTutorialInGameActionZoneClick =
                () => OnTutorialActionZoneClick(tutorialInGame);
        }

        protected virtual void OnTutorialActionZoneClick(TutorialSharedName tutorialInGame)
        {
            // Passing null hides the tutorial overlay before the action runs.
            SharedUi.CameraTutorialShared.CameraTutorialSharedComponent.ShowTutorialInGame(null);
            
            switch (tutorialInGame)
            {
                case TutorialSharedName.HeroShop:
                    MenuSceneComponent.Instance.OnShopClick();
                    break;  
                default:
                    throw new ArgumentOutOfRangeException("tutorialInGame", tutorialInGame, null);
            }

            // Restoring time and clearing the flag lets FixedUpdate pick the next pending
            // tutorial.
            Time.timeScale = 1;
            _isStepActive = false;
        }
    }
}
