/*
 * Rotates rewarded ads across the IADSProvider components found under this object in Awake,
 * keeping the rotation in Preferences.LastADSIndex. IsRewardADSReady prefers the provider whose
 * turn it is, otherwise it points the rotation at the first ready one. ShowADS shows the provider
 * in turn, then advances the index, wrapping back to the first.
 */
using System;
using Assets.Code.Util.ADS;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;

namespace Syvitix.Assets.Code.Util.ADS
{
    public class AdsManager : MonoBehaviour {
        private static IADSProvider[] _adsProviders;
        /// <summary>
        /// Stores one less than the next provider's index, so LastADSIndex -1 means provider 0;
        /// with 3 providers, LastADSIndex 1 gives index 2, and setting the index to 0 stores -1.
        /// </summary>
        private static int NexdAdsProviderIndex {
            get
            {
                return Mathf.Clamp(Preferences.LastADSIndex + 1, 0, _adsProviders.Length - 1);
            }
            set
            {
                Preferences.LastADSIndex = Mathf.Clamp(value - 1, -1, _adsProviders.Length - 1);
            }
        }

        /// <summary>
        /// With 3 providers, LastADSIndex 2 wraps to -1, so the next provider is provider 0.
        /// </summary>
        private static void IncAdsProviderIndex() {
            if (Preferences.LastADSIndex == _adsProviders.Length-1)
            {
                Preferences.LastADSIndex = -1;
                return;
            }
            Preferences.LastADSIndex = Mathf.Clamp(Preferences.LastADSIndex + 1, -1, _adsProviders.Length - 1);
        }

        void Awake()
        {
            // The field is static, so the last instance to run Awake decides the provider set.
            _adsProviders = gameObject.GetComponentsInChildren<IADSProvider>();
        }


        public static bool IsRewardADSReady()
        {
            if (_adsProviders == null || _adsProviders.Length == 0)
            {
                return false;
            }
            var resultNexd = _adsProviders[NexdAdsProviderIndex].IsReady();
            if (resultNexd) return true;

            for (int i = 0; i < _adsProviders.Length; i++) {
                if (_adsProviders[i].IsReady()) {
                    NexdAdsProviderIndex = i;
                    return true;
                }
            }

            return false;
        }

        public static void ShowADS(Action<ADSShownResult> onShown)
        {
            if (_adsProviders == null || _adsProviders.Length == 0)
            {
                Debug.LogError("Haven't ads providers");
                onShown(ADSShownResult.Failed);
                return;
            }

            // The provider in turn (the one IsRewardADSReady found) is shown, then the index
            // advances.
            var index = NexdAdsProviderIndex;
            IncAdsProviderIndex();

            // The result is forwarded to the caller's callback.
            _adsProviders[index].ShowADS(result =>
            {
                onShown(result);
            });
        }
    }
}
