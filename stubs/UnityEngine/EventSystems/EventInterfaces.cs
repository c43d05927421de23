// Stand-in for Unity's event handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
    }
}
