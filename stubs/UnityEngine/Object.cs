// Stand-in for Unity's UnityEngine.Object: identity, "destroyed equals null", Instantiate, Destroy, Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        internal bool Destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }
        public int GetInstanceID() { return _id; }
        public override int GetHashCode() { return _id; }
        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && Destroyed); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.Destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.Destroyed, bn = ReferenceEquals(b, null) || b.Destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A child object moves its whole root to the kept scene here, while Unity warns and
            // applies this only to root GameObjects.
            if (go != null) go.transform.root.gameObject.SetSceneRecursive(SceneManagement.Scene.DontDestroy);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var all = Engine.AllGameObjects().Where(g => g.activeInHierarchy);
            if (type == typeof(GameObject)) return all.Cast<Object>().ToArray();
            return all.SelectMany(g => g.Components).Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)).Cast<Object>().ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = Copy(original, parent, true);
            var t = copy as Transform ?? (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            // Position and rotation are set here after Copy has already run the clone's Awake and
            // OnEnable, while Unity places the clone before calling them.
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static Object Instantiate(Object original) { return Copy(original, null, true); }

        private static Object Copy(Object original, Transform parent, bool worldPositionStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // This is a shallow copy, so list and array fields stay shared with the original,
                // while Unity copies serialized data.
                var clone = (Object)original.MemberwiseClone();
                clone.Destroyed = false;
                return clone;
            }
            var map = new Dictionary<Object, Object>();
            var copyGo = go.CloneTree(map, parent, worldPositionStays);
            foreach (var pair in map)
                if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copyGo.name = go.name + "(Clone)";
            copyGo.AwakeTree();
            return original is GameObject ? copyGo : map[original];
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.Assembly == typeof(Object).Assembly))
                        yield return f;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            to.CopyEngineState(from);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            var o = value as Object;
            if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            var ev = value as Events.UnityEventBase;
            if (ev != null) return ev.CopyForInstantiate();
            var arr = value as Array;
            if (arr != null)
            {
                var na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
                return na;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            // Other references, such as [Serializable] class instances, are shared with the
            // original here, while Unity gives the clone its own copy of serialized class data.
            return value;
        }
    }
}
