// Stand-in for the Vungle 4.x SDK's static API: an ad is playable one frame after init and after
// each play; a played ad is watched to the end and reported on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Vungle
{
    private const double AdDuration = 30;

    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<bool> adPlayableEvent;

    private static bool _initialized;

    public static void init(string androidAppId, string iosAppId, string windowsAppId)
    {
        _initialized = true;
        Engine.Post(() => adPlayableEvent?.Invoke(true));
    }

    public static void clearCache()
    {
    }

    public static void clearSleep()
    {
    }

    public static void onPause()
    {
    }

    public static void onResume()
    {
    }

    public static bool isAdvertAvailable()
    {
        return _initialized;
    }

    public static void playAdWithOptions(Dictionary<string, object> options)
    {
        Debug.Log("Vungle ad played");
        Engine.Post(() =>
        {
            onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true, TimeWatched = AdDuration, TotalDuration = AdDuration });
            adPlayableEvent?.Invoke(true);
        });
    }
}
