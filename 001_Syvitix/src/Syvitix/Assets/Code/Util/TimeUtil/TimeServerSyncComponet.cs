/*
 * Keeps an estimate of server time in static properties. A coroutine loads the time once through
 * WWWDateTime, and Update then advances it by unscaled frame time. The coroutine runs on the
 * instance whose Start ran last, and Sync needs that instance to exist. Pausing the app clears the
 * sync flag, which freezes the clock, and resuming starts a new load.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Syvitix.Assets.Code.Util.TimeUtil
{
    public class TimeServerSyncComponet : MonoBehaviour
    {
        public static bool IsSync { get; private set; }

        public static DateTime ServerSyncDateTime { get; private set; }

        private static TimeServerSyncComponet Instance;

        private UnityEngine.Coroutine CoroutineSync;

        private void Start()
        {
            Instance = this;
            CoroutineSync = StartCoroutine(_sync());
        }

        private IEnumerator _sync()
        {
            // Once a load has succeeded, later runs do nothing until a pause clears the flag.
            if (IsSync == true)
                yield break;

            using (var loader = new WWWDateTime())
            {
                yield return loader;
                // A failed load leaves IsSync false, so Update keeps the clock still.
                if (string.IsNullOrEmpty(loader.Error))
                {
                    ServerSyncDateTime = loader.DateTimeServer;
                    IsSync = true;
                }
            }
        }

        public static IEnumerator Sync()
        {
            // Stops the running load and returns a fresh one, which the caller must run as a
            // coroutine itself.
            if (Instance.CoroutineSync != null)
                Instance.StopCoroutine(Instance.CoroutineSync);

            return Instance._sync();
        }

        private void Update()
        {
            if (IsSync == false)
                return;

            // Advances by each frame's unscaled time, so the clock also runs while the game is
            // paused.
            ServerSyncDateTime += TimeSpan.FromSeconds(Time.unscaledDeltaTime);
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // With IsSync false, Update stops advancing the clock until a later sync
                // succeeds.
                IsSync = false;
            }
            else
            {
                StartCoroutine(_sync());
            }
        }
    }
}
