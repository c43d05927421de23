/*
 * Enumerates the analytics event kinds: interstitial ad show and result, prompts, promo code
 * attempts and hero browsing clicks.
 */
namespace Syvitix
{
    /// <summary>
    /// события аналитики
    /// </summary>
    public enum AnalyticsEvent
    {
        ChartboostInterstitialShow,
        ChartboostInterstitialResult,
        ShowRateUS,
        ShowJoinOurGroup,
        TryActivatePromocode,
        SelectPrevHeroClick,
        SelectNextHeroClick
    }
}
