/*
 * Holds the promo code text that activates the member it marks, set once in the constructor.
 */
namespace Syvitix.Assets.Code.Util.Promotion
{
    public class PromoCodeAttr : EnumAttr
    {
        public PromoCodeAttr(string promoCodeForActivate)
        {
            PromoCodeForActivate = promoCodeForActivate;
        }

        public string PromoCodeForActivate { get; private set; }
    }
}
