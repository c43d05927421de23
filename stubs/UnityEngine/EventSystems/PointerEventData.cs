// Stand-in for Unity's PointerEventData.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 pressPosition { get; set; }
        public bool dragging { get; set; }
    }
}
