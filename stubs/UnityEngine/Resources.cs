// Stand-in for Unity's Resources: text assets and ScriptableObjects (JSON) from the Resources folders on disk; a blank placeholder for art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        private static List<string> _roots;
        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        /// <summary>The Resources folders searched: SYVITIX_RESOURCES (';'-separated), else every Resources folder of the project found above the working,
        /// program or engine source folder.</summary>
        public static List<string> Roots
        {
            get
            {
                if (_roots != null) return _roots;
                var env = Environment.GetEnvironmentVariable("SYVITIX_RESOURCES");
                if (!string.IsNullOrEmpty(env)) return _roots = env.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                _roots = new List<string>();
                var sourceRoot = typeof(Resources).Assembly.GetCustomAttributes<System.Reflection.AssemblyMetadataAttribute>().First(a => a.Key == "SourceRoot").Value;
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, sourceRoot })
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                        if (File.Exists(Path.Combine(dir.FullName, "Syvitix.csproj")))
                        {
                            foreach (var part in new[] { "001_Syvitix", "002_CalreBex" })
                                if (Directory.Exists(Path.Combine(dir.FullName, part)))
                                    _roots.AddRange(Directory.GetDirectories(Path.Combine(dir.FullName, part), "Resources", SearchOption.AllDirectories));
                            return _roots;
                        }
                return _roots;
            }
        }

        private static string FindFile(string path)
        {
            foreach (var root in Roots)
            {
                var dir = Path.GetDirectoryName(Path.Combine(root, path));
                if (!Directory.Exists(dir)) continue;
                var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
                if (file != null) return file;
            }
            return null;
        }

        private static bool IsArt(Type type)
        {
            return typeof(Sprite).IsAssignableFrom(type) || typeof(Texture).IsAssignableFrom(type) || typeof(AudioClip).IsAssignableFrom(type)
                || typeof(Material).IsAssignableFrom(type);
        }

        public static Object Load(string path) { return Load(path, null); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = path + "|" + systemTypeInstance;
            Object cached;
            if (Cache.TryGetValue(key, out cached) && cached) return cached;
            var result = LoadUncached(path, systemTypeInstance);
            if (result != null) { result.name = Path.GetFileName(path); Cache[key] = result; }
            return result;
        }

        private static Object LoadUncached(string path, Type type)
        {
            if (type != null && IsArt(type))
            {
                if (type == typeof(Sprite)) return Sprite.Blank(path);
                if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(1, 1);
                return (Object)Activator.CreateInstance(type, true) ?? null;
            }
            var file = FindFile(path);
            if (file == null) return null;
            // With no type given, a JSON file becomes the ScriptableObject class whose name
            // matches the file name. Unity instead uses the script that the asset references.
            if (type == null && Path.GetExtension(file) == ".json")
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(SafeTypes)
                    .FirstOrDefault(t => typeof(ScriptableObject).IsAssignableFrom(t) && t.Name == Path.GetFileName(path));
            if (type != null && typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                return so;
            }
            if (type == null || typeof(TextAsset).IsAssignableFrom(type)) return new TextAsset(File.ReadAllBytes(file));
            return null;
        }

        private static IEnumerable<Type> SafeTypes(System.Reflection.Assembly a)
        {
            try { return a.GetTypes(); } catch { return new Type[0]; }
        }

        /// <summary>
        /// Loads at once and returns an already finished request, where Unity loads in the
        /// background over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { Result = Load<T>(path) }; }
        /// <summary>
        /// Frees nothing, unlike Unity, which unloads assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var objects = Engine.AllGameObjects().Cast<Object>().Concat(Engine.AllGameObjects().SelectMany(g => g.Components)).Concat(Cache.Values);
            return objects.OfType<T>().Where(o => o).Distinct().ToArray();
        }
    }
}
