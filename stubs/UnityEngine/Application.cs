// Stand-in for Unity's Application, Screen, SystemInfo and Input: answers for an Android device; the host feeds input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, Android = 11 }
    public enum SystemLanguage { English = 10, Russian = 30 }
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        private static string _dataPath;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool IsQuitting { get; private set; }
        /// <summary>
        /// This is fixed to Android, whatever machine runs it.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return Environment.GetEnvironmentVariable("SYVITIX_APP_VERSION") ?? "1.0"; } }
        public static string identifier { get { return "com.syvitix.game"; } }
        public static int targetFrameRate { get; set; }
        public static SystemLanguage systemLanguage
        {
            get { SystemLanguage l; return Enum.TryParse(Environment.GetEnvironmentVariable("SYVITIX_LANGUAGE"), out l) ? l : SystemLanguage.English; }
        }
        public static string persistentDataPath
        {
            get
            {
                if (_dataPath == null)
                {
                    _dataPath = Environment.GetEnvironmentVariable("SYVITIX_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "syvitix-data");
                    Directory.CreateDirectory(_dataPath);
                }
                return _dataPath;
            }
            // Unity's persistentDataPath is read-only, but this setter creates the folder and
            // reloads PlayerPrefs.
            set { _dataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }

        public static void Quit()
        {
            // Unity ends the player here, but this stub only marks IsQuitting, logs and saves
            // PlayerPrefs, so frames keep running.
            IsQuitting = true;
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
        }
        public static void OpenURL(string url) { OpenedUrls.Add(url); Console.WriteLine("[Application] OpenURL " + url); }
        internal static void ResetQuit() { IsQuitting = false; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        private static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyUp(KeyCode key) { return KeysUp.Contains(key); }
        /// <summary>
        /// This is always false here.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return false; }

        /// <summary>A key pressed and released during the next frame (the host's `key=` step).</summary>
        public static void PressKey(KeyCode key) { KeysUp.Add(key); }
        internal static void EndFrame() { KeysUp.Clear(); }
    }
}
