/*
 * Removes every child of a transform within the same call, leaving it empty.
 */
using UnityEngine;

namespace Syvitix.Assets.Code.Extensions
{
    public static class TransformExtensions
    {
        public static void DestroyAllChildrenImidiatle(this Transform transform)
        {
            while (transform.childCount > 0)
            {
                // Immediate destruction detaches the child now, so childCount falls and index 0
                // becomes the next child.
                Object.DestroyImmediate(transform.GetChild(0).gameObject);
            }
        }
    }
}
