// Stand-in for the Soomla store's PurchaseWithMarket: an item bought with real money on the market.
namespace Soomla.Store
{
    public class PurchaseWithMarket
    {
        public MarketItem MarketItem;

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem(productId, price);
        }
    }
}
