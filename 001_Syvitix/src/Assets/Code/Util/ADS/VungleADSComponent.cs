/*
 * Bridges the Vungle SDK to the IADSProvider interface. Awake initialises the SDK and subscribes
 * to its events. The playable event keeps a readiness flag up to date, and IsReady needs both that
 * flag and the SDK's own availability check. ShowADS stores the caller's callback and starts
 * playback. When the SDK raises its finish event, the callback receives the result.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Util.ADS;
using Syvitix.Assets.Code.Util.ADS;
using UnityEngine;

namespace Assets.Code.Util.ADS {
    public class VungleADSComponent : MonoBehaviour, IADSProvider {
        #region fields

        [SerializeField] private string _androidAppId;
        [SerializeField] private string _iOSAppId;

        #endregion

        #region private fields

        private Queue<Action<ADSShownResult>> _adsOnShownQueue;

        /// <summary>
        /// Holds the value from the SDK's latest playable event; it starts false, so IsReady stays
        /// false until the SDK reports a playable ad.
        /// </summary>
        private bool adPlayble;

        #endregion

        private void Awake() {
            _adsOnShownQueue = new Queue<Action<ADSShownResult>>();
            
            Vungle.init(_androidAppId, _iOSAppId, string.Empty);

            Vungle.clearCache();
            Vungle.clearSleep();

            Vungle.onAdFinishedEvent += onAdFinishedEvent;
            Vungle.adPlayableEvent += AdPlayableEvent;
        }

        private void AdPlayableEvent(bool result)
        {
            adPlayble = result;
        }

        private void OnApplicationPause(bool pauseStatus) {
            if (pauseStatus) {
                Vungle.onPause();
            }
            else {
                Vungle.onResume();
            }
        }

        #region implemented members of IADSProvider

        public bool IsReady() {
            // An ad counts as ready only when both checks agree.
            return Vungle.isAdvertAvailable() && adPlayble;
        }

        #endregion

        #region private fields

        private Action<ADSShownResult> _onShown;

        #endregion

        #region public methods

        public void ShowADS(Action<ADSShownResult> onShown) {
            Debug.Log("Start show ad video");

            _onShown = onShown;
            
            Dictionary<string, object> options = new Dictionary<string, object>();

            Vungle.playAdWithOptions(options);
            
            // Cleared after each play request, so IsReady reports false until the SDK raises the
            // playable event again.
            adPlayble = false;
        }


        #endregion

        #region private methods

        private void onAdFinishedEvent(AdFinishedEventArgs arg) {
            Debug.Log("Finish show ad video");

            // Only a completed view counts as Finished. Any partial view is reported as Failed, so
            // this provider never yields Skipped.
            ADSShownResult result = arg.IsCompletedView
                ? ADSShownResult.Finished
                : ADSShownResult.Failed;

            _onShown?.Invoke(result);
            Debug.Log("onAdFinishedEvent. watched: " + arg.TimeWatched + ", length: " + arg.TotalDuration +
                      ", isCompletedView: " + arg.IsCompletedView);
        }

        #endregion
    }
}
