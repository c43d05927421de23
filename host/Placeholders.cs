// The host's stand-in for a scene file's serialized references: every still-null public or [SerializeField] field of a
// UnityEngine.Object type gets a blank placeholder: a GameObject, an engine component (Text, Image...) on an object of its own
// (an Animator on the component's own object, where its clips' events land), or one object per game component type within a
// scene (a live one where the scene or another one holds it); an empty sprite list (animation frames) gets one blank sprite.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Placeholders
    {
        /// <summary>
        /// Works breadth-first over every MonoBehaviour under the root, inactive ones included.
        /// Placeholders it creates that are MonoBehaviours join the queue, so their own fields get
        /// filled too.
        /// </summary>
        public static void Fill(GameObject sceneRoot)
        {
            var byType = new Dictionary<Type, Component>();
            // Maps each concrete type to the first component of it found. A later field of exactly
            // that type then reuses that component instead of creating another.
            foreach (var c in sceneRoot.GetComponentsInChildren<Component>(true)) if (!byType.ContainsKey(c.GetType())) byType[c.GetType()] = c;
            var queue = new Queue<Component>(sceneRoot.GetComponentsInChildren<MonoBehaviour>(true));
            while (queue.Count > 0)
            {
                var component = queue.Dequeue();
                foreach (var field in Fields(component.GetType()))
                {
                    if (field.FieldType == typeof(Sprite[]))
                    {
                        var frames = (Sprite[])field.GetValue(component);
                        // A null or empty Sprite[] becomes a one-element array holding the sprite
                        // loaded under the field's name. An array that already has frames is left
                        // alone.
                        if (frames == null || frames.Length == 0) field.SetValue(component, new[] { Resources.Load<Sprite>(field.Name) });
                        continue;
                    }
                    var value = field.GetValue(component) as Object;
                    // ReferenceEquals tests the raw reference rather than Unity's overloaded
                    // equality. A field still holding a destroyed object therefore counts as set
                    // and is skipped.
                    if (!ReferenceEquals(value, null)) continue;
                    // Null fields are filled by type. A GameObject or a concrete Component is
                    // handled below. A lone Sprite is loaded by the field's name. Any other
                    // concrete Object type with a parameterless constructor is created with
                    // Activator. Anything else stays null.
                    if (field.FieldType == typeof(GameObject))
                    {
                        var go = new GameObject(field.Name);
                        go.transform.SetParent(component.transform, false);
                        field.SetValue(component, go);
                    }
                    else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract)
                    {
                        // A component of that type on the same object is used first. A missing
                        // Animator is added to the component's own object, so its clip events
                        // reach that object.
                        var existing = component.GetComponent(field.FieldType);
                        if (existing == null && field.FieldType == typeof(Animator)) existing = component.gameObject.AddComponent<Animator>();
                        // Types from the engine's own assembly get a fresh child object per field.
                        // A Transform field takes that child's transform instead of adding a
                        // component.
                        if (existing == null && field.FieldType.Assembly == typeof(Object).Assembly)
                        {
                            var go = new GameObject(field.Name);
                            go.transform.SetParent(component.transform, false);
                            existing = field.FieldType == typeof(Transform) ? go.transform : go.AddComponent(field.FieldType);
                            // A created MonoBehaviour is queued, so its own fields get
                            // placeholders as well.
                            if (existing is MonoBehaviour) queue.Enqueue(existing);
                        }
                        else if (existing == null && !byType.TryGetValue(field.FieldType, out existing))
                        {
                            // Reached only when no registered component has exactly this type. It
                            // falls back to a registered component of a derived type, then to any
                            // live one anywhere, and creates a new object under the scene root
                            // only when none exists.
                            existing = byType.Values.FirstOrDefault(c => field.FieldType.IsInstanceOfType(c))
                                ?? Object.FindObjectsOfType(field.FieldType).OfType<Component>().FirstOrDefault();
                            if (existing == null)
                            {
                                var go = new GameObject(field.FieldType.Name);
                                go.transform.SetParent(sceneRoot.transform, false);
                                existing = field.FieldType == typeof(Transform) ? go.transform : go.AddComponent(field.FieldType);
                                // Registers every component on the new object, so later fields of
                                // those types reuse it rather than building more.
                                foreach (var added in go.GetComponents<Component>()) if (!byType.ContainsKey(added.GetType())) byType[added.GetType()] = added;
                                if (existing is MonoBehaviour) queue.Enqueue(existing);
                            }
                            // Records the chosen component under the field's type, so each type is
                            // looked up this way once per Fill call.
                            byType[field.FieldType] = existing;
                        }
                        field.SetValue(component, existing);
                    }
                    else if (field.FieldType == typeof(Sprite)) field.SetValue(component, Resources.Load<Sprite>(field.Name));
                    else if (typeof(Object).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.FieldType.GetConstructor(Type.EmptyTypes) != null)
                        field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
        }

        /// <summary>
        /// Walks the type and its bases, stopping at MonoBehaviour, so inherited engine fields are
        /// never touched. Readonly fields are skipped. Only public or [SerializeField] fields of an
        /// Object type or Sprite[] are yielded.
        /// </summary>
        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Sprite[])) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                        yield return f;
        }
    }
}
