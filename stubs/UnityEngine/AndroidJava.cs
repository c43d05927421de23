// Stand-in for Unity's Android Java bridge: AndroidJavaClass/AndroidJavaObject dispatch to Java classes that stand-ins register; an unknown class throws, as on a device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaException : Exception { public AndroidJavaException(string message) : base(message) { } }

    /// <summary>A registered stand-in for one Java class: its static members and, through Call, its instances' members.</summary>
    public interface IJavaClass
    {
        object CallStatic(string method, object[] args);
        object GetStatic(string field);
    }

    public class AndroidJavaObject : IDisposable
    {
        private static readonly Dictionary<string, Func<IJavaClass>> Classes = new Dictionary<string, Func<IJavaClass>>();
        internal readonly IJavaClass Target;
        internal readonly object Instance;

        static AndroidJavaObject() { AndroidBuiltins.Register(); }

        /// <summary>Registers the stand-in for a Java class name.</summary>
        public static void Register(string className, Func<IJavaClass> factory) { Classes[className] = factory; }

        public AndroidJavaObject(string className, params object[] args)
        {
            Func<IJavaClass> factory;
            if (!Classes.TryGetValue(className, out factory)) throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            Target = factory();
            Instance = args.Length == 0 ? null : Target.CallStatic("<init>", args);
        }

        /// <summary>Wraps an instance that a stand-in returns (e.g. an activity).</summary>
        public AndroidJavaObject(object instance) { Instance = instance; Target = instance as IJavaClass; }

        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Target.CallStatic(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Target.CallStatic(methodName, args)); }
        public T GetStatic<T>(string fieldName) { return Wrap<T>(Target.GetStatic(fieldName)); }

        private object Invoke(string methodName, object[] args)
        {
            var javaObject = Instance as IJavaObject;
            if (javaObject != null) return javaObject.Call(methodName, args);
            return Target.CallStatic(methodName, args);
        }

        private static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value);
            return value == null ? default(T) : (T)value;
        }

        public void Dispose() { }
    }

    /// <summary>A Java object instance of a stand-in.</summary>
    public interface IJavaObject
    {
        object Call(string method, object[] args);
    }

    /// <summary>Java exceptions surface as AndroidJavaException at the call, so none is ever pending here.</summary>
    public static class AndroidJNI
    {
        public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }
        public static void ExceptionDescribe() { }
        public static void ExceptionClear() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>The Android system classes the code reaches: the Unity player's activity, its content resolver, and Settings.Secure (ANDROID_ID from SYVITIX_ANDROID_ID).</summary>
    internal static class AndroidBuiltins
    {
        private class Activity : IJavaObject
        {
            public object Call(string method, object[] args)
            {
                if (method == "getContentResolver") return new ContentResolver();
                if (method == "getPackageName") return Application.identifier;
                throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method);
            }
        }
        private class ContentResolver : IJavaObject { public object Call(string method, object[] args) { throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method); } }

        private class StaticClass : IJavaClass
        {
            private readonly Func<string, object[], object> _call;
            private readonly Func<string, object> _get;
            public StaticClass(Func<string, object[], object> call, Func<string, object> get) { _call = call; _get = get; }
            public object CallStatic(string method, object[] args) { return _call(method, args); }
            public object GetStatic(string field) { return _get(field); }
        }

        internal static void Register()
        {
            var activity = new Activity();
            AndroidJavaObject.Register("com.unity3d.player.UnityPlayer", () => new StaticClass(
                (m, a) => { if (m == "UnitySendMessage") { UnitySendMessage((string)a[0], (string)a[1], (string)a[2]); return null; } throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m); },
                f => f == "currentActivity" ? activity : null));
            AndroidJavaObject.Register("android.provider.Settings$Secure", () => new StaticClass(
                (m, a) => m == "getString" && (string)a[1] == "android_id" ? Environment.GetEnvironmentVariable("SYVITIX_ANDROID_ID") ?? "stand-in-android-id" : null,
                f => f == "ANDROID_ID" ? "android_id" : null));
        }

        /// <summary>What a Java plugin does to answer a game object: the named object's method is called with the message on the player loop.</summary>
        internal static void UnitySendMessage(string objectName, string method, string message)
        {
            Engine.Post(() =>
            {
                var target = GameObject.Find(objectName);
                if (target != null) target.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
            });
        }
    }
}
