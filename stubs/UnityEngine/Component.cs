// Stand-in for Unity's Component, Behaviour and MonoBehaviour (messages, coroutines).
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;
        internal bool Awoken;
        internal bool Started;

        internal void Attach(GameObject go) { _gameObject = go; }
        internal virtual void CopyEngineState(Component from) { }

        internal void Wake()
        {
            if (Destroyed) return;
            var b = this as Behaviour;
            if (!Awoken)
            {
                Awoken = true;
                Engine.Call(this, "Awake");
                if (Destroyed || !gameObject.activeInHierarchy) return;
            }
            if (b != null && b.enabled) Engine.Call(this, "OnEnable");
        }

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }
        public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }

        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject == null || !gameObject.activeInHierarchy || !Awoken) return;
                Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
        internal override void CopyEngineState(Component from) { _enabled = ((Behaviour)from)._enabled; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) { Engine.StopCoroutine(this, c => c == routine); }
        public void StopAllCoroutines() { Engine.StopCoroutine(this, c => true); }

        public static void print(object message) { Debug.Log(message); }
    }
}
