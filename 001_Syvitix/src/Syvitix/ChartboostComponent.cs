/*
 * Shows a Chartboost interstitial at game over on a fixed schedule driven by a counter in
 * Preferences. It reports back through a bool callback and sends analytics events. Each TryShow
 * call stores the callback. Calls that are not due for an ad move the counter forward and answer
 * false at once. A shown ad answers later, from the close or click event.
 */
using System;
using ChartboostSDK;
using Syvitix.Assets.Code.Util;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;

namespace Syvitix {
    public class ChartboostComponent : MonoBehaviour {
        public static ChartboostComponent Instance { get; private set; }

        private void Awake() {
            Instance = this;
        }

        private void Start() {
            Chartboost.setAutoCacheAds(true);
            Chartboost.setMediation(CBMediation.AdMob, "1.0");
            
            Chartboost.didCloseInterstitial += didCloseInterstitial;
            Chartboost.didClickInterstitial += didClickInterstitial;
            
            Debug.Log("Is Initialized: " + Chartboost.isInitialized());
        }

        private void didCloseInterstitial(CBLocation location) {
            Syvitix.Assets.Code.Util.Analytics.LogEvent(AnalyticsEvent.ChartboostInterstitialResult, 0);
            // Closing moves the counter past the value that triggered the ad, so the next show
            // needs more calls.
            Preferences.ChartboostCRCTryCount++;
            
            onShowed?.Invoke(false);
        }

        private void didClickInterstitial(CBLocation location) {
            Syvitix.Assets.Code.Util.Analytics.LogEvent(AnalyticsEvent.ChartboostInterstitialResult, 1);
            // A click sets the counter to 20. TryShow neither shows an ad nor increments at 20, so
            // no further interstitials appear.
            Preferences.ChartboostCRCTryCount = 20;

            onShowed?.Invoke(true);
        }

        private void didDisplayInterstitial(CBLocation location) {
            Syvitix.Assets.Code.Util.Analytics.LogEvent(AnalyticsEvent.ChartboostInterstitialShow, 1);
            Preferences.ChartboostCRCTryCount++;
        }

        private Action<bool> onShowed;
        
        public void TryShow(Action<bool> onShowed) {
            this.onShowed = onShowed;
            // Ads appear only at counts 5, 10 and 15. From 0, five calls raise the counter to 5,
            // and the sixth shows an ad. Closing it moves the counter to 6, and the count then
            // climbs toward 10.
            switch (Preferences.ChartboostCRCTryCount) {
                case 5:
                case 10:
                case 15:
                    Chartboost.showInterstitial(CBLocation.GameOver);
                    break;
                default: {
                    if (Preferences.ChartboostCRCTryCount < 20) {
                        Preferences.ChartboostCRCTryCount++;
                    }
                    onShowed?.Invoke(false);
                    break;
                }
            }
        }
    }
}
