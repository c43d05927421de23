/*
 * Once in Awake, activates or deactivates its own GameObject depending on whether the current
 * platform is in the serialized list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Syvitix
{
    public class GameObjectEnablePlatformFilter : MonoBehaviour
    {
        [SerializeField]
        private List<PlatformName> _availeblePlatforms;

        private void Awake()
        {
            gameObject.SetActive(PlatformFilter.CheckAvailable(_availeblePlatforms));
        }
    }
}
