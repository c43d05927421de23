// Stand-in for Unity's TouchInputModule (obsolete in Unity 5.3+).
namespace UnityEngine.EventSystems
{
    public class TouchInputModule : MonoBehaviour
    {
    }
}
