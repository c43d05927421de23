// Stand-in for the Soomla store's VirtualGood.
namespace Soomla.Store
{
    public abstract class VirtualGood : PurchasableVirtualItem
    {
        /// <summary>
        /// Accepts only a market purchase, unlike Soomla, where any PurchaseType is accepted.
        /// </summary>
        protected VirtualGood(string name, string description, string itemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }
}
