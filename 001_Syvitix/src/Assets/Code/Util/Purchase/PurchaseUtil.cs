/*
 * A singleton MonoBehaviour that sets up the store and offers static purchase calls. Start records
 * the instance and keeps it across scene loads, and InitUtil relies on that. Initialization
 * subscribes the inherited handlers, initializes the store and starts the billing service in the
 * background. A coroutine then waits for the market item refresh before it restores transactions.
 * BuyHero starts a purchase by hero SKU, and the result comes back through the inherited handlers.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Util.Purchase;
using CalreBex;
using Soomla;
using Soomla.Store;
using Syvitix.Assets.Code;
using Syvitix.Assets.Code.Extensions;
using Syvitix.Assets.Code.Util.PreferencesUtil;
using UnityEngine;

namespace Assets.Code.Util.Purchase
{
  public class PurchaseUtil : PurchaseEventHandler
  {
    private static PurchaseUtil _instance;

    /// <summary>
    /// Returns the shared list itself, which each recache replaces.
    /// </summary>
    public static List<HeroName> GetBuyedHeroes()
    {
      return BuyedHeroNames;
    }

    void Start()
    {
      _instance = this;
      DontDestroyOnLoad(gameObject);
    }

    public static void InitUtil()
    {
      // Requires Start to have run first, since _instance is null until then.
      _instance._InitUtil();
    }

    private void _InitUtil()
    {
      // Subscribing before Initialize lets the initialization event reach
      // onSoomlaStoreInitialized.
      Init();
      
      SoomlaStore.Initialize(new StoreAsset(), CalreBex.SystemInfo.DeviceId, null);
      StoreEvents.OnMarketPurchase += OnMarketPurchase;
      SoomlaStore.StartIabServiceInBg();
      CoroutineStarter.StartCoroutine(TryRefreshMarketItems());
    }

    private void OnMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
    }

    private IEnumerator TryRefreshMarketItems()
    {
      SoomlaStore.RefreshMarketItemsDetails();
      // Polls every 0.1 s until no refresh is running and a list has arrived, and only then
      // restores transactions.
      do
      {
        yield return new WaitForSeconds(.1f);
      } while (_isMarkedItemsRefreshing || ((MarketItems == null)));
      SoomlaStore.RestoreTransactions();

    }

    public static void BuyHero(HeroName heroName, string payLoad)
    {
      SoomlaStore.BuyMarketItem(heroName.GetInAppSku(), payLoad);
    }
  }
}
