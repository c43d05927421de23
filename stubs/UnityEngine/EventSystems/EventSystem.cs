// Stand-in for Unity's EventSystem: the current one is the first enabled; disabling it blocks UI input.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> _eventSystems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return _eventSystems.Count > 0 ? _eventSystems[0] : null; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
        }

        protected virtual void OnEnable()
        {
            _eventSystems.Add(this);
        }

        protected virtual void OnDisable()
        {
            _eventSystems.Remove(this);
        }
    }
}
