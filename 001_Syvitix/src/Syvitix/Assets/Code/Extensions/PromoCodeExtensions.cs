using System;
using System.Linq;
using Syvitix.Assets.Code.Util.Promotion;

namespace Syvitix.Assets.Code.Extensions
{
    public static class PromoCodeExtensions
    {
        /// <summary>
        /// The local code whose PromoCodeForActivate equals the trimmed text, or null. Where two
        /// codes share a string, the first declared wins.
        /// </summary>
        public static PromoCode? GetPromoCodeByString(this string text)
        {
            if (text == null)
            {
                return null;
            }
            var code = text.Trim();
            return Enum.GetValues(typeof(PromoCode)).Cast<PromoCode?>()
                .FirstOrDefault(s => ((PromoCodeAttr)s.Value.GetAttr()).PromoCodeForActivate == code);
        }
    }
}
