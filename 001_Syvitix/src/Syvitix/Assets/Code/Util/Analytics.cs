/*
 * Sends game events to both Flurry and Google Analytics from one static entry point. Awake
 * publishes the instance, starts the Google Analytics session, and schedules the Flurry session to
 * start a moment later. The static Log methods build prefixed Flurry event strings and send
 * matching Google Analytics screens, events or timings. Most of them return silently if no
 * instance exists yet. They skip Flurry when Flurry.Instance is null.
 */
using System;
using System.Collections;
using Analytics;
using Syvitix.Assets.Code.Util.Scene;
using UnityEngine;
using CalreBex;

namespace Syvitix.Assets.Code.Util {
    public class Analytics : MonoBehaviour {
        private readonly string _flurryApiAndroid = "YOUR_FLURRY_ANDROID_API_KEY";
        private readonly string _flurryApiIos = "YOUR_FLURRY_IOS_API_KEY";

        public GoogleAnalyticsV4 googleAnalytics;
        
        public static Analytics Instance { get; private set; }

        /// <summary>
        /// The instance is set before initialisation starts, so the static loggers can reach the
        /// googleAnalytics reference from then on.
        /// </summary>
        private void Awake() {
            Instance = this;
            InitFlurryAnalytics();
            InitGoogleAnalytics();
        }

        private void OnDestroy() {
        }

        private void InitGoogleAnalytics() {
            googleAnalytics.bundleVersion = CalreBex.SystemInfo.Version;
            googleAnalytics.StartSession();
        }

        private void InitFlurryAnalytics() {
            StartCoroutine(InitAsync());
        }

        private IEnumerator InitAsync() {
            // Waits 0.1 seconds before starting the Flurry session with both platform keys.
            yield return new WaitForSeconds(0.1f);
            
            Flurry.Instance.SetLogLevel(LogLevel.All);
            Flurry.Instance.StartSession(_flurryApiIos, _flurryApiAndroid);
        }
        
        private static string ScenePrefix = "Scene => ";
        
        public static void LogScene(Scene.Scene scene) {
            // Calls made before Awake, or with no Analytics object in the scene, are dropped.
            if (Instance == null) {
                return;
            }
            
            if (Flurry.Instance != null) {
                // Sends a Flurry event such as "Scene => " followed by the scene's name from its
                // attribute.
                Flurry.Instance.LogEvent(string.Format("{0}{1}", ScenePrefix, scene.GetSceneAttr().SceneName));
            }
            
            Instance.googleAnalytics.LogScreen(scene.GetSceneAttr().SceneName);
        }
        
        private static string GameSessionTimePrefix = "Game session time => ";
        private static string GameSessionScorePrefix = "Game session score => ";

        public static void LogGameSession(TimeSpan gameTime, int score) {
            Flurry.Instance.LogEvent(string.Format("{0}{1}", GameSessionTimePrefix, gameTime));
            Flurry.Instance.LogEvent(string.Format("{0}{1}", GameSessionScorePrefix, score));
            
            // The timing is sent as whole seconds; casting TotalSeconds to long drops the
            // fraction, so 90.7 seconds becomes 90.
            Instance.googleAnalytics.LogTiming("Game time", (long) gameTime.TotalSeconds, "game time seconds", "timing");
            Instance.googleAnalytics.LogEvent("Game", "Score", "Score for game", score);
        }

        private static string GameHeroPrefix = "Current hero => ";

        public static void LogGameHero(HeroName heroName) {
            if (Instance == null) {
                return;
            }

            if (Flurry.Instance != null) {
                Flurry.Instance.LogEvent(string.Format("{0}{1}", GameHeroPrefix, heroName));
            }

            Instance.googleAnalytics.LogEvent("Game", "Hero name", heroName.ToString(), 1);
        }
        
        public static void LogEvent(AnalyticsEvent eventName, int score) {
            if (Instance == null) {
                return;
            }

            if (Flurry.Instance != null) {
                // The Flurry event name joins the enum name and the score with a space.
                Flurry.Instance.LogEvent(string.Format("{0} {1}", eventName, score));
            }
            
            Instance.googleAnalytics.LogEvent("Game", eventName.ToString(), "score", score);
        }
    }
}
