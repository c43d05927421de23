// Stand-in for Unity's Animator and legacy Animation: parameters are kept; the clips' animation events come from an event table that the host fills.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private class EventEntry { public string Owner, Key, Method; public object Value; public float Delay; }
        private static readonly List<EventEntry> Table = new List<EventEntry>();
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        /// <summary>The event table: when a parameter of an animator whose GameObject holds a component named ownerType
        /// is set to value (null: any value, a trigger or a state played), the clip fires method after delay seconds.</summary>
        public static void AddEvent(string ownerType, string parameterOrState, object value, string method, float delay)
        {
            Table.Add(new EventEntry { Owner = ownerType, Key = parameterOrState, Value = value, Method = method, Delay = delay });
        }
        public static void ClearEvents() { Table.Clear(); }

        private void Fire(string key, object value)
        {
            if (gameObject == null) return;
            var names = new HashSet<string>(gameObject.Components.Select(c => c.GetType().Name));
            foreach (var e in Table.Where(e => e.Key == key && names.Contains(e.Owner) && (e.Value == null || Equals(e.Value, value))).ToList())
            {
                var target = gameObject;
                // Unity fires animation events from keys in the clip, but here each matching table
                // row is sent by SendMessage after its delay. It is skipped if the object is gone
                // or inactive by then.
                Engine.After(e.Delay, () => { if (target && target.activeInHierarchy) target.SendMessage(e.Method, SendMessageOptions.DontRequireReceiver); });
            }
        }

        private void Set(string name, object value, bool fireAlways)
        {
            object old;
            var changed = !_parameters.TryGetValue(name, out old) || !Equals(old, value);
            _parameters[name] = value;
            if (changed || fireAlways) Fire(name, value);
        }

        public void SetBool(string name, bool value) { Set(name, value, false); }
        public bool GetBool(string name) { object v; return _parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { Set(name, value, false); }
        public int GetInteger(string name) { object v; return _parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetTrigger(string name) { Set(name, true, true); }
        public void ResetTrigger(string name) { _parameters.Remove(name); }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Fire(stateName, null); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void StopPlayback() { }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get; set; }
        /// <summary>
        /// This is always 0 here, while Unity gives the clip's length in seconds.
        /// </summary>
        public float length { get { return 0f; } }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        public AnimationState this[string name]
        {
            // An unknown name creates a new state here, while Unity returns null.
            get { AnimationState s; if (!_states.TryGetValue(name, out s)) _states[name] = s = new AnimationState(); return s; }
        }
        public bool Play(string animation) { var unused = this[animation]; return true; }
        public IEnumerator GetEnumerator() { return _states.Values.GetEnumerator(); }
    }
}
