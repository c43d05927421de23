// Stand-in for the Soomla store's MarketItem: a product as the market lists it.
namespace Soomla.Store
{
    public class MarketItem
    {
        public string ProductId;
        public double Price;
        public string MarketPriceAndCurrency;

        public MarketItem(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }
}
