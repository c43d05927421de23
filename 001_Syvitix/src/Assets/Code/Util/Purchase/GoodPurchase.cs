/*
 * A serializable pair of a Soomla purchasable item and the payload string for that purchase.
 */
using System;
using Soomla.Store;
using UnityEngine;

namespace Assets.Code.Util.Purchase
{
    [Serializable]
    public class GoodPurchase
    {
        public PurchasableVirtualItem pvi
        { get; set; }
        public String payload
        { get; set; }        
    }
}
