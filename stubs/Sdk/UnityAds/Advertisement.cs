// Stand-in for Unity Ads (3.x and older): supported; ready once initialized; a shown ad is watched
// to the end and reported on the next frame.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool _initialized;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            _initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return _initialized;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads " + placementId + " shown");
            var result = _initialized ? ShowResult.Finished : ShowResult.Failed;
            Engine.Post(() => options?.resultCallback?.Invoke(result));
        }
    }
}
