/*
 * A UnityEvent that passes one GoodPurchase argument to each of its listeners when invoked.
 */
using UnityEngine.Events;

namespace Assets.Code.Util.Purchase
{
    public class EventGoodPurchase : UnityEvent<GoodPurchase>
    {
    }
}
