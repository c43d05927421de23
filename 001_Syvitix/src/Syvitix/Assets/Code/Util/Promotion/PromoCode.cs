/*
 * Lists promo codes, and PromoCodeAttr binds each one to a digit string. Reset comes first, so it
 * has value 0 and is the default of an uninitialised PromoCode.
 */
using Syvitix.Assets.Code.Attribute;

namespace Syvitix.Assets.Code.Util.Promotion
{
    /// <summary>
    /// все промокоды
    /// </summary>
    public enum PromoCode
    {
        /// <summary>
        /// сброить все до надлежащего
        /// </summary>
        [PromoCodeAttr("23037")]
        Reset,

        [PromoCodeAttr("23036")]
        Exit,

        [PromoCodeAttr("23039")]
        SignOutFromSharingManager,

        [PromoCodeAttr("230391")]
        ActivatePerfomance,

        [PromoCodeAttr("23035")]
        PostAchievement,

        /// <summary>
        /// These codes are kept as strings, so their leading zeros survive. Parsing them as
        /// integers would give 41115 and 4777 and lose the exact text.
        /// </summary>
        [PromoCodeAttr("041115")]
        AddScore,

        [PromoCodeAttr("04777")]
        ResetAchievements,

        [PromoCodeAttr("1408")]
        ShowNewStickyballs,

        [PromoCodeAttr("1714")]
        ClearHomeRest,

        [PromoCodeAttr("1715")]
        HomeRestMinus25Hours,

        [PromoCodeAttr("1811")]
        ResetX2ADS,

        [PromoCodeAttr("2007")]
        OpenAstronaout,

        [PromoCodeAttr("66606")]
        DropAllPurchases,

        [PromoCodeAttr("1201")]//на 1 час для всех героев вызывает отдых
        RestDeck1Hour,

        [PromoCodeAttr("1225")]
        RestDeck25Hour,

        [PromoCodeAttr("1225")]
        ResetX2ADSTime,

        [PromoCodeAttr("1301")]
        SchedluleTestNotification,

        [PromoCodeAttr("1302")]
        Schedule2TestNotification
    }
}
