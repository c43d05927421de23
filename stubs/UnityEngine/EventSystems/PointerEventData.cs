// Stand-in for Unity's PointerEventData.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 pressPosition { get; set; }
        public bool dragging { get; set; }
    }
}
