// Stand-in for Unity's UI Mask (no clipping).
namespace UnityEngine.UI
{
    public class Mask : MonoBehaviour, ICanvasRaycastFilter
    {
        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return true;
        }
    }
}
