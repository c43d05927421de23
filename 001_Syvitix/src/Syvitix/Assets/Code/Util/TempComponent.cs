/*
 * An empty MonoBehaviour that adds no behavior of its own to its GameObject.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Util
{
    public class TempComponent : MonoBehaviour
    {
    }
}
