// Stand-in for Unity's Object.Instantiate (the engine is not here): copies an object with its children and components, references inside the copied hierarchy pointing at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Transform TransformOf(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null)
            {
                return go.transform;
            }
            Component c = o as Component;
            return c == null ? null : c.transform;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component component = original as Component;
            if (go == null && component == null)
            {
                Object copy = original.CloneRaw();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                copy.OnCloned();
                return copy;
            }

            GameObject source = go ?? component.gameObject;
            Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, Object> pair in map)
            {
                if (pair.Value is Component && !(pair.Value is Transform))
                {
                    Remap(pair.Value, map);
                }
            }

            Transform t = root.transformComponent;
            Transform sourceTransform = source.transformComponent;
            if (ReferenceEquals(parent, null) || parent.destroyed)
            {
                t.localPosition = sourceTransform.position;
                t.localRotation = sourceTransform.rotation;
                Lifecycle.SetAsset(root, false);
                Engine.AddRoot(root);
            }
            else
            {
                t.parentTransform = parent;
                parent.children.Add(t);
                Lifecycle.SetAsset(root, parent.gameObject.isAsset);
                if (worldPositionStays)
                {
                    t.position = sourceTransform.position;
                    t.rotation = sourceTransform.rotation;
                }
            }

            foreach (Object copy in map.Values)
            {
                MonoBehaviour b = copy as MonoBehaviour;
                if (b != null)
                {
                    Lifecycle.Register(b);
                }
            }
            foreach (Object copy in new List<Object>(map.Values))
            {
                Component c = copy as Component;
                if (c != null && !(c is Transform))
                {
                    c.OnAttached();
                }
            }
            Lifecycle.RefreshTree(root);
            return go != null ? (Object)root : map[component];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true, source.fromPrefab);
            if (source.transformComponent is RectTransform && !(copy.transformComponent is RectTransform))
            {
                copy.ReplaceTransform(new RectTransform());
            }
            copy.activeFlag = source.activeFlag;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transformComponent.CopyValues(source.transformComponent);
            map[source] = copy;
            map[source.transformComponent] = copy.transformComponent;

            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component clone = CloneComponent(c);
                clone.destroyed = false;
                clone.owner = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transformComponent.children)
            {
                if (child.destroyed)
                {
                    continue;
                }
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transformComponent.parentTransform = copy.transformComponent;
                copy.transformComponent.children.Add(childCopy.transformComponent);
            }
            return copy;
        }

        // Engine-side components (this assembly) are copied whole; the game's are made anew and given
        // their public and [SerializeField] fields, as Unity's serializer does.
        private static Component CloneComponent(Component c)
        {
            Type type = c.GetType();
            Component clone = null;
            if (type.Assembly != typeof(Object).Assembly
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                try
                {
                    clone = (Component)Activator.CreateInstance(type, true);
                }
                catch (TargetInvocationException)
                {
                    clone = null;
                }
            }
            if (clone == null)
            {
                clone = (Component)c.CloneRaw();
                clone.OnCloned();
                return clone;
            }
            for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    if (f.IsInitOnly || f.IsLiteral)
                    {
                        continue;
                    }
                    // Any public field without [NonSerialized] is copied whatever its type, so a
                    // public Dictionary or interface field carries over, which Unity's serializer
                    // would leave at the value the constructor gives.
                    if (f.IsPublic ? f.IsDefined(typeof(NonSerializedAttribute), false) : !HasAttribute(f, "SerializeField"))
                    {
                        continue;
                    }
                    // The value is copied by reference: a List, array or plain serializable class
                    // ends up shared by the original and the copy, where Unity's serializer gives
                    // the copy its own. Remap later replaces only lists and arrays of Objects, and
                    // only when some item lies inside the copied tree.
                    f.SetValue(clone, f.GetValue(c));
                }
            }
            Behaviour behaviour = c as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)clone).enabled = behaviour.enabled;
            }
            return clone;
        }

        private static bool HasAttribute(FieldInfo f, string name)
        {
            foreach (object a in f.GetCustomAttributes(true))
            {
                if (a.GetType().Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        private static void Remap(Object copy, Dictionary<object, Object> map)
        {
            for (Type t = copy.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    if (f.IsLiteral || f.FieldType.IsValueType || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    object value = f.GetValue(copy);
                    if (value == null)
                    {
                        continue;
                    }
                    Object mapped;
                    // Only direct fields, arrays and List<> are remapped. A reference held inside
                    // a nested serializable class still points into the original tree, whereas
                    // Unity points it at the copy.
                    if (value is Object && map.TryGetValue(value, out mapped))
                    {
                        f.SetValue(copy, mapped);
                        continue;
                    }
                    Array array = value as Array;
                    if (array != null && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType() ?? typeof(object)))
                    {
                        if (AnyMapped(array, map))
                        {
                            Array fresh = Array.CreateInstance(f.FieldType.GetElementType(), array.Length);
                            for (int i = 0; i < array.Length; i++)
                            {
                                fresh.SetValue(MapOne(array.GetValue(i), map), i);
                            }
                            f.SetValue(copy, fresh);
                        }
                        continue;
                    }
                    IList list = value as IList;
                    if (list != null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
                        && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]) && AnyMapped(list, map))
                    {
                        IList fresh = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list)
                        {
                            fresh.Add(MapOne(item, map));
                        }
                        f.SetValue(copy, fresh);
                    }
                }
            }
        }

        private static bool AnyMapped(IEnumerable items, Dictionary<object, Object> map)
        {
            foreach (object item in items)
            {
                if (item != null && map.ContainsKey(item))
                {
                    return true;
                }
            }
            return false;
        }

        private static object MapOne(object item, Dictionary<object, Object> map)
        {
            Object mapped;
            return item != null && map.TryGetValue(item, out mapped) ? mapped : item;
        }
    }
}
