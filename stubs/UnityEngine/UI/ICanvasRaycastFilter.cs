// Stand-in for Unity's ICanvasRaycastFilter.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
    }
}
