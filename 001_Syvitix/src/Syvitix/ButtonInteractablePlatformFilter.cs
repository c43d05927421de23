/*
 * Once in Awake, enables or disables the sibling Button depending on whether the current platform
 * appears in the serialized platform list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix
{
    [RequireComponent(typeof(Button))]
    public class ButtonInteractablePlatformFilter : MonoBehaviour
    {
        [SerializeField]
        private List<PlatformName> _availeblePlatforms;

        private void Awake()
        {
            GetComponent<Button>().interactable = PlatformFilter.CheckAvailable(_availeblePlatforms);
        }
    }
}
