// Stand-in for Unity's Resources (engine; not rebuilt): ScriptableObjects from Resources/<path>.json beside the build, prefabs from the host's registry.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        internal static void Reset()
        {
            prefabBuilders.Clear();
            prefabs.Clear();
        }

        // A ScriptableObject type reads its JSON file; anything else is the registered prefab.
        public static T Load<T>(string path) where T : Object
        {
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T))) return LoadPrefab(path) as T;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            ScriptableObject asset = ScriptableObject.CreateInstance(typeof(T));
            asset.name = Path.GetFileName(path);
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            return (T)(Object)asset;
        }

        public static Object Load(string path) => LoadPrefab(path);

        // Built once, as an asset: not live, not in a scene.
        private static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            PlayerLoop.CreateContext ctx = PlayerLoop.BeginCreate(true, null);
            try
            {
                prefab = build();
            }
            finally
            {
                PlayerLoop.EndCreate(ctx);
            }
            prefabs[path] = prefab;
            return prefab;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
