// Stand-in for the Unity engine (UnityEngine): Resources, the prefabs the host registers by path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Turns a hierarchy built by the host into a prefab: it never runs and is not found by
        /// GameObject.Find; Instantiate makes live copies of it.
        /// </summary>
        public static void Register(string path, GameObject prefab)
        {
            prefab.transform.parent = null;
            prefab.assetRoot = true;
            EngineHost.RefreshTree(prefab);
            assets[path] = prefab;
        }

        public static Object Load(string path)
        {
            return assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static Object Load(string path, Type type)
        {
            Object asset = Load(path);
            return asset != null && type.IsInstanceOfType(asset) ? asset : null;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
