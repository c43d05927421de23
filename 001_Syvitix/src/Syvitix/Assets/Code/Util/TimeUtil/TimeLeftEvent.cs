/*
 * A serializable UnityEvent that hands a TimeSpan to its listeners, such as TimeTicker's elapsed
 * time.
 */
using System;
using UnityEngine.Events;

namespace Syvitix.Assets.Code.Util.TimeUtil
{
    [Serializable]
    public class TimeLeftEvent : UnityEvent<TimeSpan>
    {
    }
}
