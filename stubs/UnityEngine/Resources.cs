// Stand-in for the Unity engine: assets are built by builders the host registers under their
// resource path; a path with no builder gives a blank placeholder object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, Action<GameObject>> builders = new Dictionary<string, Action<GameObject>>();
        static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
        internal static bool building;

        /// <summary>Registers what a prefab holds: the builder fills the prefab's root object.</summary>
        public static void Register(string path, Action<GameObject> builder)
        {
            builders[path] = builder;
            loaded.Remove(path);
        }

        public static Object Load(string path)
        {
            GameObject prefab;
            if (!loaded.TryGetValue(path, out prefab))
            {
                bool was = building;
                building = true;
                try
                {
                    prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
                    Action<GameObject> builder;
                    if (builders.TryGetValue(path, out builder))
                        builder(prefab);
                }
                finally
                {
                    building = was;
                }
                loaded[path] = prefab;
            }
            return prefab;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
