// Stand-in for Unity's SceneManagement: a scene is loaded by running the builder that the host registered for its name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal static readonly Scene DontDestroy = new Scene { handle = -1, _name = "DontDestroyOnLoad" };
        internal int handle;
        private string _name;
        internal Scene(int handle, string name) { this.handle = handle; _name = name; }
        public string name { get { return _name; } }
        public bool IsValid() { return handle != 0; }
        public GameObject[] GetRootGameObjects() { var h = handle; return Engine.Roots.Where(g => g.OwnScene.handle == h).ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, Action>> Builders = new List<KeyValuePair<string, Action>>();
        internal static readonly List<Scene> Loaded = new List<Scene>();
        private static Scene _active, _loading;
        private static int _nextHandle = 1;

        /// <summary>Printed as each scene loads (the host's screen).</summary>
        public static Action<string> OnLoadPrinted;

        /// <summary>Registers the builder that creates a scene's objects, in build-index order (the host does this for every scene).</summary>
        public static void Register(string name, Action builder)
        {
            Builders.RemoveAll(b => b.Key == name);
            Builders.Add(new KeyValuePair<string, Action>(name, builder));
        }

        internal static void Reset() { Loaded.Clear(); _active = default(Scene); _loading = default(Scene); }

        public static int sceneCount { get { return Loaded.Count; } }
        public static Scene GetActiveScene() { return _loading.IsValid() ? _loading : _active; }
        public static Scene GetSceneAt(int index) { return Loaded[index]; }
        public static Scene GetSceneByName(string name) { return Loaded.FirstOrDefault(s => s.name == name); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var builder = Builders.FirstOrDefault(b => b.Key == sceneName);
            // Throws for an unregistered name, where Unity logs an error instead.
            if (builder.Key == null) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            if (mode == LoadSceneMode.Single) foreach (var s in Loaded.ToList()) Unload(s);
            var scene = new Scene(_nextHandle++, sceneName);
            Loaded.Add(scene);
            if (!_active.IsValid()) _active = scene;
            var previous = _loading;
            _loading = scene;
            if (OnLoadPrinted != null) OnLoadPrinted("scene loaded: " + sceneName);
            // Runs the builder right away, so the scene's objects exist when LoadScene returns.
            // Unity finishes loading in the next frame.
            try { builder.Value(); }
            finally { _loading = previous; }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var done = false;
            Engine.Post(() => { LoadScene(sceneName, mode); done = true; });
            return new AsyncOperation { DoneWhen = () => done };
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync")]
        public static bool UnloadScene(string sceneName)
        {
            var scene = GetSceneByName(sceneName);
            if (!scene.IsValid()) return false;
            Unload(scene);
            return true;
        }

        private static void Unload(Scene scene)
        {
            foreach (var root in scene.GetRootGameObjects()) Engine.DestroyNow(root);
            Loaded.Remove(scene);
            if (_active == scene) _active = Loaded.FirstOrDefault();
            if (OnLoadPrinted != null) OnLoadPrinted("scene unloaded: " + scene.name);
        }
    }
}
