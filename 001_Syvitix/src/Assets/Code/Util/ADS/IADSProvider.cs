/*
 * Contract for an ad source: check readiness, then show an ad and receive the result through a
 * callback.
 */
using System;
using Syvitix.Assets.Code.Util.ADS;

namespace Assets.Code.Util.ADS
{
    public interface IADSProvider
    {
        bool IsReady();
        void ShowADS(Action<ADSShownResult> onShown);
    }
}
