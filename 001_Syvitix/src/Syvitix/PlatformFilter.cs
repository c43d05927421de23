/*
 * Reports whether the fixed compile-time platform appears in a given list of allowed platforms.
 */
using System.Collections.Generic;

namespace Syvitix
{
    public static class PlatformFilter
    {
        public const PlatformName CurrentPlatform = PlatformName.Android;

        public static bool CheckAvailable(List<PlatformName> availeblePlatforms)
        {
            // A null list means no restriction, so the result is true; an empty list instead
            // returns false.
            if (availeblePlatforms == null)
            {
                return true;
            }

            for (int i = 0; i < availeblePlatforms.Count; i++)
            {
                if(availeblePlatforms[i] == CurrentPlatform)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
