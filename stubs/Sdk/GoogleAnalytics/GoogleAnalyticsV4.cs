// Stand-in for Google Analytics v4's GoogleAnalyticsV4 component: prints what it is given.
using UnityEngine;

/// <summary>
/// Every call here only writes a line to the Unity log through Record; the real component sends
/// these hits to Google Analytics.
/// </summary>
public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string bundleVersion;

    public void StartSession()
    {
        Record("session start, version " + bundleVersion);
    }

    public void LogScreen(string title)
    {
        Record("screen " + title);
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Record("timing " + timingCategory + " " + timingInterval + " " + timingName + " " + timingLabel);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Record("event " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
    }

    private void Record(string hit)
    {
        Debug.Log("GoogleAnalytics " + hit);
    }
}
