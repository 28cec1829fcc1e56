// Stand-in for Unity's engine: Resources (text files from the Resources folder, blank art, prefabs from the host's builders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (type == typeof(TextAsset) || type == null)
            {
                TextAsset text = LoadText(path);
                if (text != null || type != null) return text;
                return Prefab(path);
            }
            if (type == typeof(GameObject)) return Prefab(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject root = Prefab(path);
                return (object)root == null ? null : root.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Object))
            {
                string key = type.FullName + ":" + path;
                Object cached;
                if (!art.TryGetValue(key, out cached) || !Object.Alive(cached))
                {
                    cached = (Object)Activator.CreateInstance(type, true);
                    cached.name = path;
                    art[key] = cached;
                    Engine.assets.Add(cached);
                }
                return cached;
            }
            return null;
        }

        static TextAsset LoadText(string path)
        {
            string full = Path.Combine(Root, path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            string name = Path.GetFileName(full);
            if (!Directory.Exists(dir) || name.Length == 0) return null;
            string file = Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
            if (file == null) return null;
            TextAsset asset = new TextAsset(File.ReadAllText(file, Encoding.UTF8));
            asset.name = name;
            return asset;
        }

        static GameObject Prefab(string path)
        {
            GameObject root;
            if (prefabs.TryGetValue(path, out root) && Object.Alive(root)) return root;
            Func<GameObject> builder;
            if (!Engine.PrefabBuilders.TryGetValue(path, out builder)) return null;
            root = Engine.BuildPrefab(builder);
            if ((object)root == null) return null;
            prefabs[path] = root;
            return root;
        }

        internal static void Clear()
        {
            foreach (GameObject root in prefabs.Values) Engine.DestroyNow(root);
            prefabs.Clear();
            art.Clear();
        }
    }
}
