// Stand-in for Unity's GameObject: components, hierarchy activation, tags, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal Scene OwnScene;
        private bool _activeSelf = true;
        private Transform _transform;

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tag = "Untagged";
            OwnScene = SceneManager.GetActiveScene();
            _transform = (Transform)AttachComponent(components.Any(c => typeof(RectTransform).IsAssignableFrom(c)) ? typeof(RectTransform) : typeof(Transform));
            Engine.Roots.Add(this);
            foreach (var c in components.Where(c => !typeof(Transform).IsAssignableFrom(c))) AddComponent(c);
        }

        /// <summary>
        /// Any string is accepted here, while Unity rejects a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; }
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy { get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Scene scene { get { return transform.root.gameObject.OwnScene; } }
        /// <summary>
        /// An undefined tag just gives false here, while Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (value == _activeSelf) return;
            var before = Subtree().Where(g => g.activeInHierarchy).ToList();
            _activeSelf = value;
            if (value) { foreach (var g in Subtree().Where(g => g.activeInHierarchy)) g.Activate(); }
            else { foreach (var g in before) g.Deactivate(); }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.Children.ToList())
                foreach (var g in child.gameObject.Subtree()) yield return g;
        }

        internal void Activate()
        {
            foreach (var c in Components.ToList()) c.Wake();
        }

        internal void Deactivate()
        {
            Engine.StopCoroutinesOf(this);
            foreach (var b in Components.OfType<Behaviour>().ToList()) if (b.enabled && b.Awoken) Engine.Call(b, "OnDisable");
        }

        internal void AwakeTree()
        {
            foreach (var g in Subtree().ToList()) if (g.activeInHierarchy) g.Activate();
        }

        internal void SetSceneRecursive(Scene s) { OwnScene = s; }

        public Component AddComponent(Type type)
        {
            var c = AttachComponent(type);
            if (activeInHierarchy) c.Wake();
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AttachComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            if (type.Assembly != typeof(Object).Assembly) Deserialize(c);
            c.Attach(this);
            Components.Add(c);
            // Only the first required type is added here, while Unity also adds the second and
            // third types a RequireComponent names.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AttachComponent(rc.m_Type0);
            return c;
        }

        /// <summary>As Unity's loader does: null serialized fields of events, lists, arrays, strings and serializable classes get empty values.</summary>
        private static void Deserialize(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) continue;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(Events.UnityEventBase).IsAssignableFrom(t) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent, bool worldPositionStays)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer };
            copy._activeSelf = _activeSelf;
            copy.Components.Clear();
            foreach (var c in Components)
            {
                var nc = c is Transform ? (Component)(c is RectTransform ? new RectTransform() : new Transform()) : (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(copy);
                copy.Components.Add(nc);
                map[c] = nc;
            }
            map[this] = copy;
            copy._transform = (Transform)map[transform];
            copy._transform.CopyEngineState(transform);
            if (parent != null) copy._transform.SetParent(parent, worldPositionStays);
            foreach (var child in transform.Children.ToList())
                child.gameObject.CloneTree(map, copy._transform, false);
            return copy;
        }

        public Component GetComponent(Type type) { return Components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return Components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Walk(includeInactive).SelectMany(g => g.Components).OfType<T>().ToArray();
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var result = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) result.AddRange(t.gameObject.Components.OfType<T>());
            return result.ToArray();
        }

        private IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.Children.ToList())
                foreach (var g in child.gameObject.Walk(includeInactive)) yield return g;
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in Components.OfType<MonoBehaviour>().ToList())
                found |= value == null ? Engine.Call(c, methodName) : Engine.Call(c, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split('/');
                var root = Engine.Roots.FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
                var t = root == null ? null : root.transform.Find(string.Join("/", parts.Skip(1)));
                return parts.Length == 1 ? root : (t != null && t.gameObject.activeInHierarchy ? t.gameObject : null);
            }
            return Engine.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag)
        {
            // An undefined tag gives null here, while Unity throws a UnityException for it.
            return Engine.AllGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        }
    }
}
