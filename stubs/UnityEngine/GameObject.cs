// Stand-in for Unity's UnityEngine.GameObject (the engine is not here): components, activity, tags, Find; objects made from a prefab grow the components asked of them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeFlag = true;
        // A template (prefab asset): not in the scene, its behaviours do not run.
        internal bool isAsset;
        // Made from a prefab: Transform.Find and GetComponent create what the prefab would have held.
        internal bool fromPrefab;

        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false, false)
        {
            if (components != null)
            {
                foreach (Type type in components)
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, bool isAsset, bool fromPrefab)
        {
            this.name = name;
            this.isAsset = isAsset;
            this.fromPrefab = fromPrefab;
            // Every object made from a prefab gets a RectTransform here, whatever the prefab held;
            // in Unity only objects built with a RectTransform, such as UI, have one.
            transformComponent = fromPrefab ? new RectTransform() : new Transform();
            transformComponent.gameObject = this;
            this.components.Add(transformComponent);
            if (!isAsset)
            {
                Engine.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed || !activeFlag)
                {
                    return false;
                }
                Transform parent = transformComponent.parentTransform;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public string tag
        {
            get { return tagValue; }
            // Any string is taken as a tag, with null becoming "Untagged"; Unity throws a
            // UnityException when the tag is not defined in the project.
            set { tagValue = value ?? "Untagged"; }
        }

        /// <summary>
        /// Any int is kept as the layer; Unity accepts only 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag)
        {
            return tagValue == tag;
        }

        public void SetActive(bool value)
        {
            if (destroyed || activeFlag == value)
            {
                return;
            }
            activeFlag = value;
            Lifecycle.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // On a destroyed object this stub returns null; Unity throws a
            // MissingReferenceException instead.
            if (destroyed)
            {
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transformComponent is RectTransform))
                {
                    ReplaceTransform(new RectTransform());
                }
                return transformComponent;
            }
            foreach (Type required in RequiredComponents(componentType))
            {
                if (GetComponentNoCreate(required) == null && CanCreate(required))
                {
                    AddComponent(required);
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            component.OnAttached();
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Lifecycle.Register(behaviour);
                Lifecycle.Refresh(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = GetComponentNoCreate(type);
            // On an object made from a prefab, a missing component that can be built is added and
            // returned; Unity's GetComponent never adds a component and returns null when none is
            // found.
            if (found == null && fromPrefab && !destroyed && CanCreate(type))
            {
                found = AddPrefabComponent(type);
            }
            return found;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    result.Add((T)(object)c);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(type, includeInactive, true, found);
            if (found.Count > 0)
            {
                return found[0];
            }
            // As in GetComponent, an object made from a prefab gets a new component on itself when
            // none is found in the tree; Unity returns null here.
            if (fromPrefab && CanCreate(type))
            {
                return AddPrefabComponent(type);
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(typeof(T), includeInactive, false, found);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour behaviour = c as MonoBehaviour;
                if (behaviour != null && !behaviour.destroyed)
                {
                    Lifecycle.CallByName(behaviour, methodName, value);
                }
            }
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string path = name.TrimStart('/');
            foreach (GameObject root in Engine.Roots)
            {
                GameObject found = FindActive(root, path, name.StartsWith("/"));
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag with no match, including one that is not defined, gives null here; Unity
            // throws a UnityException for an undefined tag.
            foreach (GameObject go in Lifecycle.AllActive())
            {
                if (go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            // An undefined tag gives an empty array here; Unity throws a UnityException for a tag
            // not defined in the project.
            foreach (GameObject go in Lifecycle.AllActive())
            {
                if (go.tag == tag)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }

        internal override void DestroyNow()
        {
            Lifecycle.DestroyGameObject(this);
        }

        internal Component GetComponentNoCreate(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = transformComponent;
            replacement.gameObject = this;
            replacement.CopyFrom(old);
            int index = components.IndexOf(old);
            components[index] = replacement;
            transformComponent = replacement;
            old.destroyed = true;
        }

        private void Collect(Type type, bool includeInactive, bool firstOnly, List<Component> found)
        {
            if (!includeInactive && !activeFlag)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    found.Add(c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in transformComponent.children.ToArray())
            {
                child.gameObject.Collect(type, includeInactive, firstOnly, found);
                if (firstOnly && found.Count > 0)
                {
                    return;
                }
            }
        }

        private static GameObject FindActive(GameObject go, string path, bool rootOnly)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (path.IndexOf('/') >= 0)
            {
                int slash = path.IndexOf('/');
                if (go.name == path.Substring(0, slash))
                {
                    Transform t = go.transformComponent.FindExisting(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            else if (go.name == path)
            {
                return go;
            }
            if (rootOnly)
            {
                return null;
            }
            foreach (Transform child in go.transformComponent.children.ToArray())
            {
                GameObject found = FindActive(child.gameObject, path, false);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // A component the prefab would have held: its asset fields (mixers, clips, sprites...) that the prefab would
        // have filled get blank placeholders named after the field.
        private Component AddPrefabComponent(Type type)
        {
            Component component = AddComponent(type);
            Renderer renderer = component as Renderer;
            if (renderer != null && renderer.sharedMaterial == null)
            {
                renderer.sharedMaterial = new Material(type.Name); // the prefab's renderer held its material
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.GetValue(component) == null && typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)
                    && t != typeof(GameObject) && !t.IsAbstract && HasParameterlessConstructor(t))
                {
                    Object asset = (Object)Activator.CreateInstance(t, true);
                    asset.name = f.Name;
                    f.SetValue(component, asset);
                }
                // A table of assets by an enum (sprites by UI type...): the prefab held one for every value.
                System.Collections.IDictionary table = f.GetValue(component) as System.Collections.IDictionary;
                Type[] args = table != null && t.BaseType != null && t.BaseType.IsGenericType ? t.BaseType.GetGenericArguments() : null;
                if (args != null && args.Length == 2 && table.Count == 0 && args[0].IsEnum && typeof(Object).IsAssignableFrom(args[1])
                    && HasParameterlessConstructor(args[1]))
                {
                    foreach (object key in Enum.GetValues(args[0]))
                    {
                        Object asset = (Object)Activator.CreateInstance(args[1], true);
                        asset.name = key.ToString();
                        table[key] = asset;
                    }
                }
            }
            return component;
        }

        private static bool HasParameterlessConstructor(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        internal static bool CanCreate(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
                && !type.ContainsGenericParameters
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        // [RequireComponent(typeof(X))] read by reflection: every Type-valued field or property of the attribute.
        private static IEnumerable<Type> RequiredComponents(Type componentType)
        {
            foreach (object attribute in componentType.GetCustomAttributes(true))
            {
                Type attributeType = attribute.GetType();
                if (attributeType.Name != "RequireComponent")
                {
                    continue;
                }
                foreach (FieldInfo f in attributeType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.FieldType == typeof(Type) && f.GetValue(attribute) != null)
                    {
                        yield return (Type)f.GetValue(attribute);
                    }
                }
            }
        }
    }
}
