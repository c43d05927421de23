// Stand-in for the Flurry analytics SDK: prints the events it is given.
using UnityEngine;

namespace Analytics
{
    public sealed class Flurry
    {
        public static readonly Flurry Instance = new Flurry();

        private LogLevel _logLevel = LogLevel.CriticalOnly;

        public void SetLogLevel(LogLevel level)
        {
            _logLevel = level;
        }

        public void StartSession(string iOSApiKey, string androidApiKey)
        {
            Debug.Log("Flurry session started with " + androidApiKey);
        }

        public EventRecordStatus LogEvent(string eventName)
        {
            if (_logLevel != LogLevel.None)
            {
                Debug.Log("Flurry event: " + eventName);
            }
            return EventRecordStatus.Recorded;
        }
    }
}
