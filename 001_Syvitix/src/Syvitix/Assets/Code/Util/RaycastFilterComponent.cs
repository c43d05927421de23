/*
 * Makes a UI element accept or ignore every raycast according to the IsActive flag, whatever the
 * hit point or camera.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Syvitix.Assets.Code.Util
{
    public class RaycastFilterComponent : MonoBehaviour, ICanvasRaycastFilter
    {
        public bool IsActive = true;

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return IsActive;
        }
    }
}
