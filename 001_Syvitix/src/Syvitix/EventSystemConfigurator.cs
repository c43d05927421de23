/*
 * Enables an Inspector-assigned TouchInputModule when this component awakes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Syvitix
{
    public class EventSystemConfigurator : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned in the Inspector, since Awake uses it without a null check.
        /// </summary>
        [SerializeField]
        private TouchInputModule _touchInputModule;

        private void Awake()
        {
            _touchInputModule.enabled = true;
        }
    }
}
