// Stand-in for Unity's UnityEvent (no arguments).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in GetCalls())
                call();
        }
    }
}
