/*
 * Runs one play session of the game scene. Start records the session start time, waits half a
 * second, spawns the selected hero under SceneContent and starts the walls and background. OnShow,
 * called through the scene interface, resets the score and sets IsGameRun once the hero exists and
 * has been activated. Pointer presses switch the hero only while IsGameRun is set. The app-pause
 * and hardware-back paths lead to OnMenuClick, and both the hero's death and leaving from the
 * pause menu end in OnMenuClcikAsync, which stops play, saves the score, opens the next scene
 * behind the closed walls and destroys this scene's objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Component.GameScene;
using Syvitix.Assets.Code.Component.GameScene.Background;
using Syvitix.Assets.Code.Component.GameScene.HeroGameManager;
using Syvitix.Assets.Code.Component.GameScene.LeaderBoardUI;
using Syvitix.Assets.Code.Component.MainScene;
using Syvitix.Assets.Code.Component.SharedUi;
using Syvitix.Assets.Code.Component.SharedUi.Hearts;
using Syvitix.Assets.Code.Component.SharedUi.ScoreCounter;
using Syvitix.Assets.Code.Component.GameScene.TutorialManager;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.Scene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PreferencesUtil = Syvitix.Assets.Code.Util.PreferencesUtil;

namespace Syvitix.Assets.Code.Component.GameScene
{
    public class GameSceneManager : MonoBehaviour, ISceneManager
    {

        public bool IsGameRun { get; private set; }
        public CanvasGroup UiCanvasGroup;
        public GameObject UiPanel;
        public GameObject UiBackgroundPanel;


        private Code.Hero _hero;
        public GameObject SceneContent;
        public LeaderBoardManagerComponent LeaderBoardManagerComponent;
        /// <summary>
        /// Static, so the score of the finished session stays available after this scene's objects
        /// are destroyed; it is written only when the session ends in OnMenuClcikAsync.
        /// </summary>
        public static int CurrentScore { get; private set; }

        /// <summary>
        /// Set in Start, so the most recently started manager wins, and it is null until then.
        /// </summary>
        public static GameSceneManager Instance { get; private set; }
        private DateTime _startTime;
        private EventSystem _eventSystem;

        private void Start()
        {
            // PointerDown reads IsGameRun through Instance, so Instance has to be set before any
            // input arrives.
            Instance = this;
            _startTime = DateTime.Now;
            // The hero spawns after a delay rather than here. SetGameIsRunAsync waits frame by
            // frame for Code.Hero.Instace to become non-null, so OnShow may run before or after
            // this delay.
            StartCoroutine(InitHeroWithDelay());
            SubscriblePauseMenu();
        }

        private IEnumerator InitHeroWithDelay()
        {
            yield return new WaitForSeconds(0.5f);
            InitHero();
        }

        private void InitHero()
        {
            HeroGame currentHeroGame = HeroGameManagerComponent.Instance.GetCurrentHeroGame();
            GameObject heroGameObject = Instantiate(currentHeroGame.HeroPrefab);
            heroGameObject.transform.SetParent(SceneContent.transform);
            _hero = heroGameObject.GetComponent<Code.Hero>();
            // Death is routed back here so it ends the session through the same path as leaving
            // from the menu, but with the summary scene as the target.
            _hero.OnHeroDie = OnHeroDie;
            // Walls and background start only once the hero exists.
            WallManagerComponent.Instance.Run();
            BackgroundComponent.Instance.Run();
            Syvitix.Assets.Code.Util.Analytics.LogGameHero(PreferencesUtil.Preferences.CurrentHeroName);
        }

        private void OnHeroDie()
        {
            StartCoroutine(OnMenuClcikAsync(Scene.Summary));
        }

        public void PointerClick()
        {
        }

        public void PointerDown()
        {
            // Presses before SetGameIsRunAsync finishes, or after the session has started ending,
            // are ignored.
            if (Instance.IsGameRun)
            {
                _hero.Switch();
            }
        }

        private void OnApplicationPause()
        {
            // Backgrounding the app opens the pause menu only mid-run. It does not open it when
            // the camera is already paused, a tutorial step is showing, play has not started, or
            // the hero is dying.
            if (!MainCameraComponent.Instance.IsPause && !TutorialManagerComponent.IsStepActive() && IsGameRun && !Code.Hero.Instace.IsDies)
            {
                OnMenuClick();
            }
        }

        public void OnMenuClick()
        {
            // No pause menu before the hero is spawned, nor once it is dying, so the summary
            // transition cannot be overlapped by a menu.
            if (Code.Hero.Instace == null || Code.Hero.Instace.IsDies)
            {
                return;
            }
            // The game UI stays non-interactive while the menu is open, and OnHardWareBackClick
            // checks this flag so back cannot reopen the menu. OnPlayClick and OnPauseMenuClick
            // restore the flag.
            UiCanvasGroup.interactable = false;
            SharedUiManager.Instance.ShowPauseMenu();
        }

        private void OnPlayClick()
        {
            UiCanvasGroup.interactable = true;
        }

        private void OnPauseMenuClick()
        {
            UiCanvasGroup.interactable = true;
            SharedUiManager.Instance.HidePauseMenuAndPlay();
            // Leaving from the pause menu ends the session toward the main menu instead of the
            // summary.
            StartCoroutine(OnMenuClcikAsync(Scene.Menu));
        }

        public bool IsInGame { get; private set; }

        private IEnumerator OnMenuClcikAsync(Scene nextScene)
        {
            // Cleared first so hero switching stops for the whole transition.
            IsGameRun = false;
            CurrentScore = ScoreCounterComponent.Instance.CurrentScore;
            
            IsInGame = false;
            _eventSystem = EventSystem.current;
            // The EventSystem current at this moment is stored and disabled, so all UI input is
            // blocked during loading and this same instance is re-enabled at the end.
            _eventSystem.enabled = false;

            // 1) Stop Game.
            // 2) WallManager - close.
            // 3) Open window.
            // 4) Unload Game scene.
            WallManagerComponent.Instance.StopRun();
            BackgroundComponent.Instance.StopRun();
            yield return StartCoroutine(WallManagerComponent.Instance.Close());

            // The duration is measured from Start, not from when IsGameRun became true, so it
            // includes the spawn and activation delays.
            Syvitix.Assets.Code.Util.Analytics.LogGameSession(DateTime.Now - _startTime, ScoreCounterComponent.Instance.CurrentScore);
            ScoreCounterComponent.Instance.SaveScore();

            yield return new WaitForSeconds(.3f);
            
            // Menu is reached with OpenBackScene; any other target, such as Summary after death,
            // is opened forward with OpenNextScene.
            if (nextScene == Scene.Menu)
            {
                yield return StartCoroutine(SceneLoader.OpenBackScene(MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas, null));
            }
            else
            {
                yield return StartCoroutine(SceneLoader.OpenNextScene(nextScene, MainSceneComponent.MainCanvas, MainSceneComponent.BackgroundCanvas, null));
            }

            yield return StartCoroutine(WallManagerComponent.Instance.Open());

            _eventSystem.enabled = true;
            // This scene's panels and content are destroyed only after the walls reopen and input
            // is restored. Destroying SceneContent also removes the hero that InitHero parented
            // under it.
            DestroyImmediate(UiPanel);
            DestroyImmediate(UiBackgroundPanel);
            DestroyImmediate(SceneContent);
            SceneLoader.DestroyScene(Scene.Game);
        }

        public void OnShow()
        {
            IsInGame = true;
            HeartsContainerComponent.Instance.Show();
            // The settings button and hardware back are bound to this session's handlers each time
            // the scene is shown.
            SharedUiManager.Instance.OnSettingsClick = OnMenuClick;
            ScoreCounterComponent.Instance.ResetScore();
            ScoreCounterComponent.Instance.ShowGameState();
            SharedUiManager.Instance.OnHardWareBackClick = OnHardWareBackClick;
            StartCoroutine(SetGameIsRunAsync());
        }

        private void OnHardWareBackClick()
        {
            // Hardware back is ignored while the pause menu is open (interactable is false),
            // before play starts, and while the hero is dying.
            if (!UiCanvasGroup.interactable || !IsGameRun || Code.Hero.Instace.IsDies)
            {
                return;
            }
            OnMenuClick();
        }


        private IEnumerator SetGameIsRunAsync()
        {
            // Timeline: 0.35 s, then wait for the hero, initialise the tutorial, activate the
            // hero, 0.3 s, then one fixed update. Input is accepted from roughly 0.65 s after
            // OnShow at the earliest.
            yield return new WaitForSeconds(0.35f);
            while (Code.Hero.Instace == null)
            {
                yield return new WaitForEndOfFrame();
            }
            TutorialManagerComponent.Init();
            Code.Hero.Instace.Activate();
            yield return new WaitForSeconds(0.3f);
            yield return new WaitForFixedUpdate();
            IsGameRun = true;
        }

        public void OnHide()
        {
        }

        public IEnumerator Init()
        {
            // Social scores are loaded first because InitAsync falls back to an empty list when
            // none have been loaded.
            yield return LeaderBoardManagerComponent.LoadSocialScoreAsync();
            yield return LeaderBoardManagerComponent.InitAsync();
        }

        private void SubscriblePauseMenu()
        {
            // The pause-menu callbacks are bound once in Start, unlike the settings and back
            // handlers that OnShow binds.
            SharedUiManager.Instance.OnPauseMenuClick = OnPauseMenuClick;
            SharedUiManager.Instance.OnPlayClick = OnPlayClick;
        }

        private void UnSubscriblePauseMenu()
        {
        }

        private void OnDestroy()
        {
            SharedUiManager.Instance.OnPauseMenuClick -= OnPauseMenuClick;
            SharedUiManager.Instance.OnPlayClick -= OnPlayClick;
        }
    }
}
