/*
 * Contract for a handler that receives a market purchase as a GoodPurchase.
 */
namespace Assets.Code.Util.Purchase.PurchaseHandler
{
    public interface IMarketPurchaseHandler
    {
        void OnMarketPurchase(GoodPurchase purchase);
    }
}
