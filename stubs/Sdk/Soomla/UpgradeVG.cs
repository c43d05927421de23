// Stand-in for the Soomla store's UpgradeVG (named by the store events; the game defines none).
namespace Soomla.Store
{
    public class UpgradeVG : LifetimeVG
    {
        public UpgradeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }
}
