/*
 * Bridges Unity Ads to the IADSProvider interface, using a single fixed rewarded placement for
 * both the readiness check and showing. Start initialises the SDK only on supported platforms.
 * ShowADS converts the SDK's show result into ADSShownResult and passes it to the caller's
 * callback.
 */
using System;
using Assets.Code.Util.ADS;
using UnityEngine;
using UnityEngine.Advertisements;

namespace Syvitix.Assets.Code.Util.ADS {
    public class UnityADSComponent : MonoBehaviour, IADSProvider {
        public string gameIdAndroid;
        public string gameIdIOS;

        private const string RewardedPlacementId = "rewardedVideo";

        private void Start() {
            if (Advertisement.isSupported) {
                bool testS = false;
                Advertisement.Initialize(gameIdAndroid, testS);
            }
        }

        public bool IsReady() {
            return Advertisement.IsReady(RewardedPlacementId);
        }

        public void ShowADS(Action<ADSShownResult> onShown) {
            ShowOptions options = new ShowOptions ();
            // Each Unity Ads result maps one-to-one onto an ADSShownResult value.
            options.resultCallback = result => {
                switch (result) {
                    case ShowResult.Failed:
                        onShown(ADSShownResult.Failed);
                        break;
                    case ShowResult.Skipped:
                        onShown(ADSShownResult.Skipped);
                        break;
                    case ShowResult.Finished:
                        onShown(ADSShownResult.Finished);
                        break;
                    default:
                        // Any result outside the three known values throws instead of calling the
                        // callback.
                        throw new ArgumentOutOfRangeException("result", result, null);
                }
            };
            
            Advertisement.Show(RewardedPlacementId, options);
        }
    }
}
