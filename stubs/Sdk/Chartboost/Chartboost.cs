// Stand-in for the Chartboost SDK's static API: always initialized; an interstitial is displayed
// and then closed without a click.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public static class Chartboost
    {
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;

        public static void setAutoCacheAds(bool autoCacheAds)
        {
        }

        public static void setMediation(CBMediation mediation, string libraryVersion)
        {
            Debug.Log("Chartboost mediation " + mediation + " " + libraryVersion);
        }

        public static bool isInitialized()
        {
            return true;
        }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost interstitial at " + location);
            didCloseInterstitial?.Invoke(location);
        }
    }
}
