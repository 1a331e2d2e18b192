// Stand-in for Unity's UnityEngine.AssetBundle, AssetBundleRequest and Caching (the engine is not here): a bundle gives blank prefabs and placeholders named after the asset asked for.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset
        {
            get { return loaded; }
        }

        public Object[] allAssets
        {
            get { return loaded == null ? new Object[0] : new[] { loaded }; }
        }
    }

    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private bool unloaded;

        internal AssetBundle(string name)
        {
            this.name = name;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            if (path == null || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            // Any existing file opens and its contents are never read; Unity returns null for a
            // file that is not a valid bundle.
            return new AssetBundle(Assets.LastSegment(path));
        }

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null)
            {
                return null;
            }
            return new AssetBundle("bundle");
        }

        public bool Contains(string name)
        {
            // True for every name until Unload; Unity answers whether the bundle holds that asset.
            return !unloaded;
        }

        public string[] GetAllAssetNames()
        {
            return new List<string>(assets.Keys).ToArray();
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(GameObject));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            if (unloaded || name == null)
            {
                return null;
            }
            string key = type.FullName + ":" + name;
            Object asset;
            if (!assets.TryGetValue(key, out asset) || asset == null)
            {
                // A name the bundle has not loaded yields a fresh placeholder, where Unity gives
                // null.
                asset = Assets.Make(type == typeof(Object) ? typeof(GameObject) : type, name);
                assets[key] = asset;
            }
            return asset;
        }

        public AssetBundleRequest LoadAssetAsync(string name)
        {
            return LoadAssetAsync(name, typeof(GameObject));
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return LoadAssetAsync(name, typeof(T));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            request.loaded = LoadAsset(name, type);
            // The request is finished before it is returned, where Unity completes it on a later
            // frame.
            request.Complete();
            return request;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            unloaded = true;
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in assets.Values)
                {
                    o.destroyed = true;
                }
            }
            assets.Clear();
        }
    }

    public static class Caching
    {
        private static readonly HashSet<string> cached = new HashSet<string>();

        public static bool ready
        {
            get { return true; }
        }

        public static bool IsVersionCached(string url, int version)
        {
            lock (cached)
            {
                return cached.Contains(version + "|" + url);
            }
        }

        public static bool CleanCache()
        {
            lock (cached)
            {
                cached.Clear();
            }
            return true;
        }

        internal static void MarkCached(string url, int version)
        {
            lock (cached)
            {
                cached.Add(version + "|" + url);
            }
        }
    }
}
