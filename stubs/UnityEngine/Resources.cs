// Stand-in for Unity's UnityEngine.Resources, TextAsset, ResourceRequest (the engine is not here): prefabs are blank templates named after the asset (with the children Prefabs.json gives them), text assets are read from Engine.ResourcesPath, art is placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] data = new byte[0];

        public TextAsset()
        {
        }

        internal TextAsset(string name, byte[] data)
        {
            this.name = name;
            this.data = data;
        }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset
        {
            get { return loaded; }
        }
    }

    public static class Resources
    {
        private static Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// Unity returns null for a path that holds no asset, but this stub, when no text file
        /// matches, falls back to a placeholder from Assets.Make, cached per type and path, so a
        /// GameObject, sprite, texture, clip or material request gives a blank object even for an
        /// empty path.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
            {
                TextAsset text = LoadText(path);
                if (text != null || systemTypeInstance == typeof(TextAsset))
                {
                    return text;
                }
            }
            Type type = systemTypeInstance == typeof(Object) ? typeof(GameObject) : systemTypeInstance;
            string key = type.FullName + ":" + path;
            Object asset;
            if (!cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = Assets.Make(type, path);
                cache[key] = asset;
            }
            return asset;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        /// <summary>
        /// Loads at once, so the request is already complete when it is returned, while Unity loads
        /// in the background and completes the request later.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest request = new ResourceRequest();
            request.loaded = Load(path, type);
            request.Complete();
            return request;
        }

        /// <summary>
        /// Does nothing in this stub, while Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }

        internal static void Reset()
        {
            cache = new Dictionary<string, Object>();
        }

        private static TextAsset LoadText(string path)
        {
            foreach (string extension in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(Engine.ResourcesPath, path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(Assets.LastSegment(path), File.ReadAllBytes(file));
                }
            }
            return null;
        }
    }

    // Makes the stand-in for an asset that is not here: a blank prefab, a placeholder sprite, texture, clip or material.
    internal static class Assets
    {
        internal static string LastSegment(string path)
        {
            string trimmed = path.TrimEnd('/');
            int slash = trimmed.LastIndexOf('/');
            string last = slash < 0 ? trimmed : trimmed.Substring(slash + 1);
            int dot = last.LastIndexOf('.');
            return dot > 0 ? last.Substring(0, dot) : last;
        }

        // The children (and their components) that Prefabs.json in Engine.ResourcesPath gives the prefab at this path,
        // "Child/Path: Component": those the code reads only later (a popup's input fields) but a person sees at once.
        private static GameObject Fill(GameObject prefab, string path)
        {
            string file = Path.Combine(Engine.ResourcesPath, "Prefabs.json");
            List<string> children;
            if (!File.Exists(file) || !System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, List<string>>>(File.ReadAllText(file)).TryGetValue(path, out children))
            {
                return prefab;
            }
            foreach (string child in children)
            {
                string[] parts = child.Split(':');
                Transform t = prefab.transform.Find(parts[0].Trim());
                Type component = parts.Length < 2 ? null : typeof(Object).Assembly.GetTypes().FirstOrDefault(c => c.Name == parts[1].Trim() && GameObject.CanCreate(c));
                if (component != null)
                {
                    t.gameObject.GetComponent(component);
                }
            }
            return prefab;
        }

        internal static Object Make(Type type, string path)
        {
            string name = LastSegment(path);
            if (type == typeof(GameObject))
            {
                return Fill(new GameObject(name, true, true), path);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject template = new GameObject(name, true, true);
                return GameObject.CanCreate(type) ? template.GetComponent(type) : null;
            }
            if (type == typeof(Sprite))
            {
                return Sprite.Placeholder(name);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return new Texture2D(name);
            }
            if (type == typeof(AudioClip))
            {
                return new AudioClip(name);
            }
            if (type == typeof(Material))
            {
                return new Material(name);
            }
            if (type == typeof(AnimationClip))
            {
                AnimationClip clip = new AnimationClip();
                clip.name = name;
                return clip;
            }
            if (type == typeof(RuntimeAnimatorController))
            {
                RuntimeAnimatorController controller = new RuntimeAnimatorController();
                controller.name = name;
                return controller;
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            return null;
        }
    }
}
