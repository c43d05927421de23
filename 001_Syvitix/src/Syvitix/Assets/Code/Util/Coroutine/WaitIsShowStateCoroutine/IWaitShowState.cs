/*
 * Exposes a read-only flag telling whether an object is currently shown.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Util.Coroutine.WaitIsShowStateCoroutine
{
    public interface IWaitShowState
    {
        bool IsShow { get;}
    }
}
