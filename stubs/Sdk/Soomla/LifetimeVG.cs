// Stand-in for the Soomla store's LifetimeVG: a good owned once bought.
namespace Soomla.Store
{
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }
}
