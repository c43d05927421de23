// Stand-in for Unity's Application, Screen, SystemInfo and Input: answers for an Android device; the host feeds input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Application
    {
        private static string _dataPath;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool IsQuitting { get; private set; }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static string version { get { return Environment.GetEnvironmentVariable("SYVITIX_APP_VERSION") ?? "1.0"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static string identifier { get { return "com.syvitix.game"; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static bool isPlaying { get { return true; } }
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
            set { _dataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }
        public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }

        public static void Quit()
        {
            IsQuitting = true;
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
        }
        public static void OpenURL(string url) { OpenedUrls.Add(url); Console.WriteLine("[Application] OpenURL " + url); }
        internal static void ResetQuit() { IsQuitting = false; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get { return 320; } }
        public static int sleepTimeout { get; set; }
        public static DeviceOrientation orientation { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>(), KeysDown = new HashSet<KeyCode>();
        private static readonly List<Touch> Touches = new List<Touch>();
        private static bool _mouseDown, _mouseUp, _mouseHeld;
        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyUp(KeyCode key) { return KeysUp.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return KeysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return KeysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && _mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && (_mouseHeld || _mouseDown); }
        public static int touchCount { get { return Touches.Count; } }
        public static Touch GetTouch(int index) { return Touches[index]; }
        public static bool multiTouchEnabled { get; set; }

        /// <summary>A key pressed and released during the next frame (the host's `key=` step).</summary>
        public static void PressKey(KeyCode key) { KeysDown.Add(key); KeysUp.Add(key); }
        /// <summary>A tap at a screen position during the next frame.</summary>
        public static void Tap(Vector2 position) { mousePosition = position; _mouseDown = _mouseUp = true; Touches.Add(new Touch { position = position, phase = TouchPhase.Began }); }
        internal static void EndFrame() { KeysUp.Clear(); KeysDown.Clear(); Touches.Clear(); _mouseDown = _mouseUp = false; }
    }
}
