// Stand-in for Unity's JsonUtility: public and [SerializeField] fields of [Serializable] types, enums as numbers, lists and arrays; no dictionaries or properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        /// <summary>
        /// prettyPrint is ignored here, so the output is always compact, while Unity indents it
        /// when the flag is true.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj);
            return sb.ToString();
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Malformed JSON surfaces here as System.Text.Json's JsonException, while Unity throws
            // an ArgumentException.
            var node = JsonNode.Parse(json) as JsonObject;
            if (node != null) Fill(objectToOverwrite, node);
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject); t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType)));
            return list;
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine";
        }

        private static void WriteObject(StringBuilder sb, object obj)
        {
            sb.Append('{');
            var first = true;
            foreach (var f in Fields(obj.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append('"').Append(f.Name).Append("\":");
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        private static void WriteValue(StringBuilder sb, object v, Type t)
        {
            if (t == typeof(string)) { sb.Append(v == null ? "\"\"" : System.Text.Json.JsonSerializer.Serialize((string)v)); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (typeof(Object).IsAssignableFrom(t)) { sb.Append("{\"instanceID\":").Append(v is Object && (Object)v ? ((Object)v).GetInstanceID() : 0).Append('}'); return; }
            var list = v as IList;
            if (t.IsArray || list != null || t.IsGenericType)
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                sb.Append('[');
                if (list != null) for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); WriteValue(sb, list[i], et); }
                sb.Append(']');
                return;
            }
            WriteObject(sb, v ?? Activator.CreateInstance(t, true));
        }

        private static void Fill(object obj, JsonObject node)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                JsonNode value;
                if (node.TryGetPropertyValue(f.Name, out value) && value != null) f.SetValue(obj, Read(value, f.FieldType, f.GetValue(obj)));
            }
        }

        private static object Read(JsonNode n, Type t, object existing)
        {
            if (t == typeof(string)) return n.ToString();
            if (t == typeof(bool)) return n.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(n.ToString(), CultureInfo.InvariantCulture));
            if (t.IsPrimitive) return Convert.ChangeType(n.ToString(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            if (t.IsArray || t.IsGenericType)
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = ((JsonArray)n).Select(x => Read(x, et, null)).ToList();
                if (t.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var i in items) l.Add(i);
                return l;
            }
            var o = existing ?? Activator.CreateInstance(t, true);
            Fill(o, (JsonObject)n);
            return o;
        }
    }
}
