/*
 * Mirrors the store's purchase state into static fields that all instances share. Init subscribes
 * this class's handlers to StoreEvents, and most of those handlers do nothing. The market-item
 * refresh handlers set and clear _isMarkedItemsRefreshing and store the final list in MarketItems,
 * which a subclass polls. A completed market purchase whose item id matches a hero SKU unlocks
 * that hero in Preferences and is then forwarded to OnGoodPurchase listeners. Store
 * initialization, a successful restore and any change in a good's balance each rebuild
 * BuyedHeroNames from the current balances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla;
using Soomla.Store;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;


namespace Assets.Code.Util.Purchase
{
  public abstract class PurchaseEventHandler : MonoBehaviour
  {
    /// <summary>
    /// Backing field of MarketItems; it is null until a refresh of market item details finishes.
    /// </summary>
    public static List<MarketItem> _marketItems;

    /// <summary>
    /// Raised for every completed market purchase, hero or not, so listeners need not subscribe to
    /// StoreEvents themselves.
    /// </summary>
    public static EventGoodPurchase OnGoodPurchase = new EventGoodPurchase();
    /// <summary>
    /// Heroes whose in-app good has a positive balance. A recache replaces the list instead of
    /// clearing it, so a reference taken earlier keeps the old contents.
    /// </summary>
    protected static List<HeroName> BuyedHeroNames = new List<HeroName>();
    public static List<MarketItem> MarketItems
    {
      get { return _marketItems; }
      private set { _marketItems = value; }
    }
    /// <summary>
    /// True between the start of a refresh and its finish or failure; it is polled together with
    /// MarketItems to detect the end of a refresh.
    /// </summary>
    protected static bool _isMarkedItemsRefreshing = false;

    /// <summary>
    /// Subscriptions only receive events raised after this call, so it has to run before the store
    /// starts raising them.
    /// </summary>
    protected void Init()
    {
      StoreEvents.OnMarketPurchase += onMarketPurchase;
      StoreEvents.OnMarketRefund += onMarketRefund;
      StoreEvents.OnItemPurchased += onItemPurchased;
      StoreEvents.OnGoodEquipped += onGoodEquipped;
      StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
      StoreEvents.OnGoodUpgrade += onGoodUpgrade;
      StoreEvents.OnBillingSupported += onBillingSupported;
      StoreEvents.OnBillingNotSupported += onBillingNotSupported;
      StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
      StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
      StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
      StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
      StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
      StoreEvents.OnMarketPurchaseDeferred += onMarketPurchaseDeferred;
      StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
      StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
      StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
      StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
      StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
      StoreEvents.OnVerificationStarted += onVerificationStarted;
      StoreEvents.OnMarketItemsRefreshStarted += OnMarketItemsRefreshStarted;
      StoreEvents.OnMarketItemsRefreshFailed += OnMarketItemsRefreshFailed;
      StoreEvents.OnIabServiceStarted += onIabServiceStarted;
      StoreEvents.OnIabServiceStopped += onIabServiceStopped;

    }

    private void OnMarketItemsRefreshFailed(string s)
    {
      // Ends the refresh state and leaves MarketItems as it was.
      _isMarkedItemsRefreshing = false;
    }

    private void OnMarketItemsRefreshStarted()
    {
      _isMarkedItemsRefreshing = true;
    }

    private void OnMarketItemsRefreshFinished(List<MarketItem> marketItems)
    {

      _isMarkedItemsRefreshing = false;

      // Replaces the previous list as a whole.
      MarketItems = marketItems;

    }

    public void onUnexpectedStoreError(int errorCode)
    {
      SoomlaUtils.LogError("ExampleEventHandler", "error with code: " + errorCode);
    }

    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
      // Sticky is only a default; heroFound decides whether it is used. If pvi.ItemId matches no
      // hero SKU, heroFound stays false and no hero is unlocked.
      var herName = HeroName.Sticky; 
      bool heroFound = false;
      foreach (HeroName heroName in HeroNameExtensions.GetHeroNameList())
      {
        if (heroName.GetInAppSku() == pvi.ItemId)
        {
          herName = heroName;
          heroFound = true;
          break;
        }
      }

      // The Contains check stops an already opened hero from being added a second time.
      if (heroFound && !Preferences.OpenedHeroes.Contains(herName))
      {
        Preferences.AddOpenedHero(herName);
      }

      if (OnGoodPurchase != null)
      {
        // Raised after the unlock, so listeners already see the updated Preferences.
        OnGoodPurchase.Invoke(new GoodPurchase() { payload = payload, pvi = pvi });
      }
    }

    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
    }

    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
    }

    public void onGoodEquipped(EquippableVG good)
    {
    }

    public void onGoodUnequipped(EquippableVG good)
    {
    }

    public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
    {
    }

    public void onBillingSupported()
    {
    }

    public void onBillingNotSupported()
    {
    }

    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
    }

    public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
    {
    }

    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
      // Sets the cancelled item's local balance back to zero.
      pvi.ResetBalance(0);
    }

    public void onMarketPurchaseDeferred(PurchasableVirtualItem pvi, string payload)
    {
    }

    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {
    }

    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
      // A change to any good causes a full rebuild, not only of the good that changed.
      RecacheBuyedItems();

    }

    public void onRestoreTransactionsStarted()
    {
    }

    public void onRestoreTransactionsFinished(bool success)
    {
      // A failed restore keeps the previous BuyedHeroNames.
      if (success)
        RecacheBuyedItems();
    }



    public void onVerificationStarted(PurchasableVirtualItem pvi)
    {
    }

    public void onSoomlaStoreInitialized()
    {
      // Builds the first cache once the store reports that it is ready.
      RecacheBuyedItems();
    }

    public void onIabServiceStarted()
    {
    }

    public void onIabServiceStopped()
    {
    }

    /// <summary>
    /// Checks each hero that CanBuyByInApp against the StoreInfo.Goods entry with the same SKU. A
    /// hero with no such good is skipped, and a hero is kept only if its balance is above zero.
    /// With three in-app heroes and balances 0, 1 and 0, the list holds one hero.
    /// </summary>
    private void RecacheBuyedItems()
    {
      BuyedHeroNames = new List<HeroName>();

      var heroNameList = HeroNameExtensions.GetHeroNameList();
      foreach (HeroName heroToBuy in heroNameList.Where(HeroNameExtensions.CanBuyByInApp))
      {
        VirtualGood virtualGood = StoreInfo.Goods.FirstOrDefault(s => s.ItemId == heroToBuy.GetInAppSku());
        if (virtualGood == null) continue;
        int balance = virtualGood.GetBalance();
        if (balance > 0)
        {
          BuyedHeroNames.Add(heroToBuy);
        }

      }

    }
  }

}
