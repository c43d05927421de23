// Stand-in for Soomla's SoomlaUtils logging.
using UnityEngine;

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
