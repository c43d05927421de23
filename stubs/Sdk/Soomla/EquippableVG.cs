// Stand-in for the Soomla store's EquippableVG (named by the store events; the game defines none).
namespace Soomla.Store
{
    public class EquippableVG : LifetimeVG
    {
        public EquippableVG(string name, string description, string itemId, PurchaseWithMarket purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }
}
