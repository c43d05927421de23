// Stand-in for Unity's UnityEventBase: the runtime listener list (no inspector-wired calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> _calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            _calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            _calls.RemoveAll(c => c.Equals(call));
        }

        protected Delegate[] GetCalls()
        {
            return _calls.ToArray();
        }

        public virtual object CopyForInstantiate()
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            // The clone keeps runtime listeners here, while Unity's Instantiate copies only
            // persistent calls.
            copy._calls.AddRange(_calls);
            return copy;
        }
    }
}
