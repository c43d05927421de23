/*
 * Runs the in-game tutorial one step at a time. After Init, each physics tick while in game picks
 * the first step in enum order that is neither saved as completed nor already started, moves that
 * step's object into place, and starts the step once the object exists. Starting a step waits its
 * delay, shows the camera mask and freezes time. After a real-time wait, a tap on the action zone
 * unfreezes time, switches the hero, saves the step as completed and frees the manager for the
 * next step. If no tap comes within a second real-time wait, tap help is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvitix.Assets.Code.Component.GameScene.Bonus;
using Syvitix.Assets.Code.Component.GameScene.Bubble;
using Syvitix.Assets.Code.Component.GameScene.Fly;
using Syvitix.Assets.Code.Component.SharedUi.CameraTutrial;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;
using Random = UnityEngine.Random;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.GameScene.TutorialManager
{
    public class TutorialManagerComponent : MonoBehaviour
    {
        /// <summary>
        /// Set in Start and cleared in OnDestroy. While it is null, Init does nothing and
        /// IsStepActive returns false.
        /// </summary>
        protected static TutorialManagerComponent Instance { get; private set; }

        /// <summary>
        /// Milliseconds of real time, after the mask shows, before a tap on the action zone is
        /// accepted.
        /// </summary>
        public static int DelayMiliSecondsForTutorialActionInit = 1000;
        /// <summary>
        /// Seconds of real time, after taps become accepted, before the tap help appears.
        /// </summary>
        public static int DelaySecondsForTapHelp = 2;


        /// <summary>
        /// True from a step's start until its action-zone tap, or until the game ends during its
        /// delay. While it is true, no other step starts.
        /// </summary>
        private bool _isStepActive;

        private bool _isInit;

        /// <summary>
        /// Steps started during this component's lifetime, whether or not they were completed.
        /// </summary>
        private readonly HashSet<TutorialInGame> _initedTutorialas = new HashSet<TutorialInGame>();

        private List<TutorialInGame> _uncomlitedTutorialInGameList = new List<TutorialInGame>();

        public GameObject FlyContainer;
        public GameObject ToxicBubbleContainer;
        public GameObject BonusContainer;
        private Coroutine _showTapHelpCoroutine;

        public static bool IsStepActive()
        {
            return Instance != null && Instance._isStepActive;
        }

        void Start()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (IsAlltutorialStepComplete())
            {
                enabled = false;
            }
            Instance = null;
        }

        /// <summary>
        /// Only marks an existing instance, so a call made before Start has set Instance is lost
        /// and the tutorial never runs.
        /// </summary>
        public static void Init()
        {
            if (Instance != null)
            {
                Instance._isInit = true;
            }
        }

        private void FixedUpdate()
        {
            if(!_isInit)
                return;
            if(!GameSceneManager.Instance.IsInGame)
                return;

            // Rebuilt every tick from saved completions minus the steps already started; while a
            // step is active it stays in, so it is the one shown below.
            _uncomlitedTutorialInGameList.Clear();
            var completedTutorialAList = GetCompletedTutorialInGames();
            foreach (var tutorialInGame in TutorialInGameExtensions.GetTutorialList())
            {

                // Started steps are skipped only while no step is active. A step dropped when the
                // game ended is therefore not started again by this component.
                if (_initedTutorialas.Contains(tutorialInGame) && !_isStepActive)
                    continue;

                var isContaint = IsContains(completedTutorialAList, tutorialInGame);

                if(isContaint)
                    continue;

                _uncomlitedTutorialInGameList.Add(tutorialInGame);
            }

            {
                TutorialInGame? tutorialInGameForShow = null;
                if (_uncomlitedTutorialInGameList.Count > 0)
                    tutorialInGameForShow = _uncomlitedTutorialInGameList.First();
                else
                    enabled = false;

                if(!tutorialInGameForShow.HasValue)
                    return;

                // Runs every tick, even while a step is active, so the step's object keeps being
                // pulled back. During the delay, for example, the fly is reset to the origin on
                // each tick until time freezes.
                InitGameStateForTutorial(tutorialInGameForShow.Value);
                if(_isStepActive)
                    return;

                // The step starts only when its object exists. Otherwise the same step is retried
                // next tick, and later steps wait behind it.
                _isStepActive = TryInitTutorial(tutorialInGameForShow.Value);

                if (_isStepActive)
                {
                    StartCoroutine(ShowTutorial(tutorialInGameForShow.Value));
                    _initedTutorialas.Add(tutorialInGameForShow.Value);
                }
            }

        }

        /// <summary>
        /// Hero and Toxic need no setup. The other steps move the first matching child of their
        /// container to x = 0, or, for the fly, to the world origin.
        /// </summary>
        private void InitGameStateForTutorial(TutorialInGame tutorialInGame)
        {
            switch (tutorialInGame)
            {
                case TutorialInGame.Hero:
                    break;
                case TutorialInGame.Toxic:
                    break;
                case TutorialInGame.Fly:
                    var flyAbstract = FlyContainer.GetComponentInChildren<FlyAbstract>();
                    if (flyAbstract != null)
                    {
                        flyAbstract.gameObject.transform.position = Vector3.zero;
                    }
                    break;
                case TutorialInGame.ToxicBubble:
                    var toxicComponentAbstract = ToxicBubbleContainer.GetComponentInChildren<BubbleComponentAbstract>();
                    if (toxicComponentAbstract != null)
                    {
                        toxicComponentAbstract.SetXPosition(0);
                    }
                    break;
                case TutorialInGame.BonusBubbleFreeze:
                    var bonusBubbleBase = BonusContainer.GetComponentInChildren<BonusFreezeBubble>();
                    if (bonusBubbleBase != null)
                    {
                        bonusBubbleBase.SetXPosition(0);
                    }
                    break;
                case TutorialInGame.BonusBubbleGreedy:
                    var bonusGreedyBubble = BonusContainer.GetComponentInChildren<BonusGreedyBubble>();
                    if (bonusGreedyBubble != null)
                    {
                        bonusGreedyBubble.SetXPosition(0);
                    }
                    break;
                default:
                    // An enum value without a case throws, so a new step needs a case both here
                    // and in TryInitTutorial.
                    throw new ArgumentOutOfRangeException("tutorialInGame", tutorialInGame, null);
            }
        }


        private bool IsAlltutorialStepComplete()
        {
            return TutorialInGameExtensions.GetTutorialList().TrueForAll(s => GetCompletedTutorialInGames().Contains(s));
        }

        private List<TutorialInGame> GetCompletedTutorialInGames()
        {   
            return PreferencesUtil.Preferences.CompletedTutorialInGame;
        }

        private void MarkTutorialAsShowed(TutorialInGame tutorialInGame)
        {
            PreferencesUtil.Preferences.AddCompleteTutorialInGmae(tutorialInGame);
        }

        private bool TryInitTutorial(TutorialInGame tutorialInGame)
        {
            switch (tutorialInGame)
            {
                case TutorialInGame.Hero:
                    // Hero needs the hero instance to exist, and Toxic waits until the Hero step
                    // is saved as completed.
                    return Code.Hero.Instace != null;
                case TutorialInGame.Toxic:
                    return IsContains(GetCompletedTutorialInGames(), TutorialInGame.Hero);
                case TutorialInGame.Fly:
                    var flyAbstract = FlyContainer.GetComponentInChildren<FlyAbstract>();
                    return flyAbstract != null;
                case TutorialInGame.ToxicBubble:
                    var toxicComponentAbstract = ToxicBubbleContainer.GetComponentInChildren<BubbleComponentAbstract>();
                    return toxicComponentAbstract!=null;
                case TutorialInGame.BonusBubbleFreeze:
                    var bonusBubbleBase = BonusContainer.GetComponentInChildren<BonusFreezeBubble>();
                    return bonusBubbleBase != null;
                case TutorialInGame.BonusBubbleGreedy:
                    var bonusGreedyBubble = BonusContainer.GetComponentInChildren<BonusGreedyBubble>();
                    return bonusGreedyBubble != null;
                default:
                    throw new ArgumentOutOfRangeException("tutorialInGame", tutorialInGame, null);
            }
        }

        /// <summary>
        /// The wait before the mask uses scaled time, so play continues meanwhile. If the game
        /// ended during the wait, the step is dropped and no longer active, but it stays marked as
        /// started.
        /// </summary>
        private IEnumerator ShowTutorial(TutorialInGame tutorialInGame)
        {
            yield return new WaitForSeconds(tutorialInGame.GetDelayBeforeCameraShow());
            if(!GameSceneManager.Instance.IsInGame)
            {
                _isStepActive = false;
                yield break;
            }

            CameraTutorialComponent.ShowTutorialInGame(tutorialInGame);
            StartCoroutine(SubscribleTutorialActionClickAsync(tutorialInGame));
            // Freezing comes last, after the mask is shown and the tap wait has started. The waits
            // below use DateTime, so they still run while timeScale is 0, where WaitForSeconds
            // would stall.
            Time.timeScale = 0;
        }

        private IEnumerator SubscribleTutorialActionClickAsync(TutorialInGame tutorialInGame)
        {
            // Clears the handler first so that taps during the wait are ignored. With the default
            // of 1000 ms, a tap in the first second after the mask appears does nothing.
            CameraTutorialComponent.OnTutorialInGameActionZoneClick = null;
            {
                var startTime = DateTime.Now;
                while (DateTime.Now - startTime < TimeSpan.FromMilliseconds(DelayMiliSecondsForTutorialActionInit))
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            CameraTutorialComponent.OnTutorialInGameActionZoneClick = () => OnTutorialActionZoneClick(tutorialInGame);
            // Stops an earlier tap-help countdown so that only one runs.
            if (_showTapHelpCoroutine != null)
            {
                StopCoroutine(_showTapHelpCoroutine);
            }
            _showTapHelpCoroutine = StartCoroutine(ShowTapHelpAsync(tutorialInGame));
        }

        private IEnumerator ShowTapHelpAsync(TutorialInGame tutorialInGame)
        {
            {
                var startTime = DateTime.Now;
                while (DateTime.Now - startTime < TimeSpan.FromSeconds(DelaySecondsForTapHelp))
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            // Reached only if no action-zone tap stopped this coroutine first.
            CameraTutorialComponent.ShowTapHelp(tutorialInGame.IsNeedShowTapImage(),tutorialInGame.IsMoveTapTextToCentre());
        }

        /// <summary>
        /// Undoes ShowTutorial and saves the step as completed. Clearing the active flag lets the
        /// next FixedUpdate pick the following step.
        /// </summary>
        private void OnTutorialActionZoneClick(TutorialInGame tutorialInGame)
        {
            if (_showTapHelpCoroutine != null)
            {
                StopCoroutine(_showTapHelpCoroutine);
            }
            CameraTutorialComponent.ShowTutorialInGame(null);
            Code.Hero.Instace.Switch();
            Time.timeScale = 1;
            MarkTutorialAsShowed(tutorialInGame);
            _isStepActive = false;
        }

        /// <summary>
        /// Linear search by equality over the saved completion list.
        /// </summary>
        private static bool IsContains(List<TutorialInGame> tutrials, TutorialInGame tutorial)
        {

            for (var i = 0; i < tutrials.Count(); i++)
            {
                if (tutrials[i] == tutorial)
                    return true;
            }
            return false;
        }

    }
}
