// Stand-in for the Soomla store's PurchasableVirtualItem. The balance is kept in PlayerPrefs, as
// Soomla keeps it in the device's storage.
using UnityEngine;

namespace Soomla.Store
{
    public abstract class PurchasableVirtualItem
    {
        public string ItemId;
        public PurchaseWithMarket PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseWithMarket purchaseType)
        {
            ItemId = itemId;
            PurchaseType = purchaseType;
        }

        public int GetBalance()
        {
            return PlayerPrefs.GetInt("soomla.balance." + ItemId, 0);
        }

        public int ResetBalance(int balance)
        {
            var amountAdded = balance - GetBalance();
            PlayerPrefs.SetInt("soomla.balance." + ItemId, balance);
            PlayerPrefs.Save();
            var good = this as VirtualGood;
            if (good != null)
            {
                StoreEvents.OnGoodBalanceChanged(good, balance, amountAdded);
            }
            return balance;
        }
    }
}
