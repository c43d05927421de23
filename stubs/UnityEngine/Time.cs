// Stand-in for Unity's Time: a game clock that the player loop advances (no real sleeping).
namespace UnityEngine
{
    public static class Time
    {
        private static float _timeScale = 1f;
        private static float _deltaTime;
        internal static bool InFixed;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Follows the advanced game clock, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float deltaTime { get { return InFixed ? fixedDeltaTime : _deltaTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float timeScale { get { return _timeScale; } set { _timeScale = value < 0 ? 0 : value; } }

        internal static void Advance(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled;
            unscaledTime += unscaled;
            _deltaTime = unscaled * _timeScale;
            time += _deltaTime;
        }

        internal static void Reset()
        {
            time = unscaledTime = _deltaTime = unscaledDeltaTime = 0; frameCount = 0; _timeScale = 1f; fixedDeltaTime = 0.02f;
        }
    }
}
