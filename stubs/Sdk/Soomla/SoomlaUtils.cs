using UnityEngine;

// Stand-in for Soomla's SoomlaUtils logging.
namespace Soomla
{
    public static class SoomlaUtils
    {
        public static void LogError(string tag, string message)
        {
            Debug.LogError(tag + " " + message);
        }
    }
}
