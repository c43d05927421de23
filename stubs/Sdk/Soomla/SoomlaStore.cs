// Stand-in for the Soomla store's SoomlaStore (Google Play billing). No market is reachable: every
// purchase answers unpaid (cancelled) and a restore finds nothing. Only a test's own call to
// TestCompletePurchase makes a purchase pay.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        public static void Initialize(IStoreAssets storeAssets, string deviceId, object extra)
        {
            StoreInfo.Goods = storeAssets.GetGoods().ToList();
            StoreEvents.OnSoomlaStoreInitialized();
        }

        public static void StartIabServiceInBg()
        {
            StoreEvents.OnIabServiceStarted();
        }

        public static void RefreshMarketItemsDetails()
        {
            StoreEvents.OnMarketItemsRefreshStarted();
            if (StoreInfo.Goods == null)
            {
                StoreEvents.OnMarketItemsRefreshFailed("store not initialized");
                return;
            }
            var items = StoreInfo.Goods.Select(g => g.PurchaseType.MarketItem).ToList();
            foreach (var item in items)
            {
                // Prices here are a fixed dollar format; the real prices come from the market.
                item.MarketPriceAndCurrency = "$" + item.Price.ToString("0.00", CultureInfo.InvariantCulture);
            }
            StoreEvents.OnMarketItemsRefreshFinished(items);
        }

        /// <summary>
        /// This reports success with nothing restored; the real store asks the market for past
        /// purchases.
        /// </summary>
        public static void RestoreTransactions()
        {
            StoreEvents.OnRestoreTransactionsStarted();
            StoreEvents.OnRestoreTransactionsFinished(true);
        }

        /// <summary>
        /// Every purchase is reported as cancelled here, with nothing charged; the real store opens
        /// the market's purchase flow and reports its outcome.
        /// </summary>
        public static void BuyMarketItem(string productId, string payload)
        {
            var pvi = FindByProductId(productId);
            if (pvi == null)
            {
                return;
            }
            StoreEvents.OnMarketPurchaseStarted(pvi);
            Debug.Log("SoomlaStore: purchase of " + productId + " not paid");
            StoreEvents.OnMarketPurchaseCancelled(pvi);
        }

        /// <summary>
        /// Test hook: the market reports a paid purchase of productId.
        /// </summary>
        public static void TestCompletePurchase(string productId, string payload, Dictionary<string, string> extra = null)
        {
            var pvi = FindByProductId(productId);
            if (pvi == null)
            {
                return;
            }
            pvi.ResetBalance(pvi.GetBalance() + 1);
            StoreEvents.OnMarketPurchase(pvi, payload, extra ?? new Dictionary<string, string>());
            StoreEvents.OnItemPurchased(pvi, payload);
        }

        private static PurchasableVirtualItem FindByProductId(string productId)
        {
            var pvi = StoreInfo.Goods?.FirstOrDefault(g => g.PurchaseType.MarketItem.ProductId == productId);
            if (pvi == null)
            {
                SoomlaUtils.LogError("SOOMLA SoomlaStore", "no item with product id " + productId);
            }
            return pvi;
        }
    }
}
