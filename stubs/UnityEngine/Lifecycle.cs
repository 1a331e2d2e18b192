// Stand-in for Unity's player loop (the engine is not here): keeps the live MonoBehaviours, coroutines, Invoke calls and pending Destroys, and runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // Something the engine ticks once a frame (Animation, Animator, web requests).
    internal interface IFrameTicker
    {
        // Returns false once it no longer needs ticking.
        bool Tick(float deltaTime);
    }

    internal static class Lifecycle
    {
        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        private sealed class DestroyEntry
        {
            public Object target;
            public float time;
        }

        private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static List<DestroyEntry> destroys = new List<DestroyEntry>();
        private static List<IFrameTicker> tickers = new List<IFrameTicker>();
        private static List<IFrameTicker> pollers = new List<IFrameTicker>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static void Reset()
        {
            behaviours = new List<MonoBehaviour>();
            coroutines = new List<Coroutine>();
            invokes = new List<InvokeEntry>();
            destroys = new List<DestroyEntry>();
            tickers = new List<IFrameTicker>();
            pollers = new List<IFrameTicker>();
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            if (!behaviour.registered)
            {
                behaviour.registered = true;
                behaviours.Add(behaviour);
            }
        }

        // Ticked at the start of each frame (web requests: their results show on a frame after they came).
        internal static void AddPoller(IFrameTicker poller)
        {
            if (!pollers.Contains(poller))
            {
                pollers.Add(poller);
            }
        }

        // Ticked after Update and the coroutines (Animation, Animator).
        internal static void AddTicker(IFrameTicker ticker)
        {
            if (!tickers.Contains(ticker))
            {
                tickers.Add(ticker);
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's activity.
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed || b.owner == null)
            {
                return;
            }
            bool live = b.owner.activeInHierarchy;
            if (live && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed)
                {
                    return;
                }
                live = b.owner.activeInHierarchy;
            }
            bool shouldEnable = live && b.enabled && b.awoken;
            if (shouldEnable && !b.enabledNotified)
            {
                b.enabledNotified = true;
                Call(b, "OnEnable");
            }
            else if (!shouldEnable && b.enabledNotified)
            {
                b.enabledNotified = false;
                Call(b, "OnDisable");
            }
            if (!live)
            {
                StopAllCoroutines(b);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null)
                {
                    Refresh(b);
                }
                else if (c is Animator)
                {
                    ((Animator)c).Refresh();
                }
            }
            foreach (Transform child in go.transformComponent.children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        internal static void SetAsset(GameObject go, bool isAsset)
        {
            go.isAsset = isAsset;
            foreach (Transform child in go.transformComponent.children)
            {
                SetAsset(child.gameObject, isAsset);
            }
        }

        internal static IEnumerable<GameObject> AllActive()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject root in Engine.Roots)
            {
                CollectActive(root, result);
            }
            return result;
        }

        private static void CollectActive(GameObject go, List<GameObject> result)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            result.Add(go);
            foreach (Transform child in go.transformComponent.children)
            {
                CollectActive(child.gameObject, result);
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            List<GameObject> all = new List<GameObject>();
            CollectAll(go, all);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.enabledNotified)
                    {
                        b.enabledNotified = false;
                        Call(b, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b.awoken && !b.destroyed)
                    {
                        Call(b, "OnDestroy");
                    }
                    if (b != null)
                    {
                        StopAllCoroutines(b);
                        CancelInvoke(b, null);
                    }
                }
            }
            Transform parent = go.transformComponent.parentTransform;
            if (parent != null)
            {
                parent.children.Remove(go.transformComponent);
                go.transformComponent.parentTransform = null;
            }
            Engine.RemoveRoot(go);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                }
            }
        }

        private static void CollectAll(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transformComponent.children)
            {
                CollectAll(child.gameObject, all);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.enabledNotified)
                {
                    b.enabledNotified = false;
                    Call(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Call(b, "OnDestroy");
                }
                StopAllCoroutines(b);
                CancelInvoke(b, null);
            }
            if (c.owner != null)
            {
                c.owner.components.Remove(c);
            }
            c.destroyed = true;
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            destroys.Add(new DestroyEntry { target = target, time = Time.time + Math.Max(0f, delay) });
        }

        // --- calls by name, as Unity makes them ---

        internal static MethodInfo FindMethod(Type type, string name, int argumentCount)
        {
            Dictionary<string, MethodInfo> byName;
            lock (methodCache)
            {
                if (!methodCache.TryGetValue(type, out byName))
                {
                    byName = new Dictionary<string, MethodInfo>();
                    methodCache[type] = byName;
                }
                string key = name + "/" + argumentCount;
                MethodInfo method;
                if (byName.TryGetValue(key, out method))
                {
                    return method;
                }
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argumentCount)
                        {
                            method = m;
                            break;
                        }
                    }
                    if (method != null)
                    {
                        break;
                    }
                }
                byName[key] = method;
                return method;
            }
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            MethodInfo method = FindMethod(b.GetType(), name, 0);
            if (method == null)
            {
                return null;
            }
            return Invoke(b, method, null);
        }

        // SendMessage, Invoke and animation events: a method of that name with no parameter or one.
        internal static bool CallByName(MonoBehaviour b, string name, object argument)
        {
            MethodInfo method = FindMethod(b.GetType(), name, 0);
            object[] args = null;
            if (method == null)
            {
                method = FindMethod(b.GetType(), name, 1);
                if (method == null)
                {
                    return false;
                }
                args = new object[] { argument };
            }
            object result = Invoke(b, method, args);
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                StartCoroutine(b, routine);
            }
            return true;
        }

        private static object Invoke(MonoBehaviour b, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        // --- coroutines ---

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (owner.owner == null || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner && c.routine == routine)
                {
                    c.done = true;
                }
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.owner == owner)
            {
                routine.done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner)
                {
                    c.done = true;
                }
            }
        }

        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.ready != null)
                {
                    if (!c.ready())
                    {
                        return;
                    }
                    c.ready = null;
                }
                if (c.owner.destroyed)
                {
                    c.done = true;
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                    }
                    continue;
                }
                object current = top.Current;
                int frame = Engine.FrameCount;
                // WaitForEndOfFrame resumes on the next frame here, just as a yield of null does;
                // Unity resumes it at the end of the same frame, after that frame is rendered.
                if (current == null || current is WaitForEndOfFrame)
                {
                    c.ready = () => Engine.FrameCount > frame;
                    return;
                }
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null)
                {
                    float until = Time.time + wait.seconds;
                    c.ready = () => Engine.FrameCount > frame && Time.time >= until - 1e-5f;
                    return;
                }
                Coroutine other = current as Coroutine;
                if (other != null)
                {
                    c.ready = () => other.done;
                    continue;
                }
                AsyncOperation operation = current as AsyncOperation;
                if (operation != null)
                {
                    c.ready = () => operation.isDone && Engine.FrameCount > frame;
                    return;
                }
                CustomYieldInstruction custom = current as CustomYieldInstruction;
                if (custom != null)
                {
                    c.ready = () => !custom.keepWaiting;
                    continue;
                }
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.ready = () => Engine.FrameCount > frame;
                return;
            }
        }

        // --- Invoke ---

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + Math.Max(0f, delay), repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(e => e.owner == owner && (method == null || e.method == method));
        }

        // --- the frame ---

        internal static void RunFrame()
        {
            float dt = Time.deltaTime;
            foreach (IFrameTicker poller in pollers.ToArray())
            {
                if (!poller.Tick(dt))
                {
                    pollers.Remove(poller);
                }
            }

            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && b.enabledNotified && !b.started)
                {
                    b.started = true;
                    IEnumerator routine = Call(b, "Start") as IEnumerator;
                    if (routine != null && !b.destroyed && b.owner.activeInHierarchy)
                    {
                        StartCoroutine(b, routine);
                    }
                }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && b.enabledNotified && b.started)
                {
                    Call(b, "Update");
                }
            }

            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.time > Time.time + 1e-5f || !invokes.Contains(e))
                {
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    invokes.Remove(e);
                }
                if (e.owner.destroyed)
                {
                    invokes.Remove(e);
                    continue;
                }
                // Unity's Invoke calls only a method with no parameters; through CallByName this
                // stub also calls a one-parameter method of that name, passing null.
                CallByName(e.owner, e.method, null);
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (IFrameTicker ticker in tickers.ToArray())
            {
                if (!ticker.Tick(dt))
                {
                    tickers.Remove(ticker);
                }
            }

            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && b.enabledNotified && b.started)
                {
                    Call(b, "LateUpdate");
                }
            }

            foreach (DestroyEntry e in destroys.ToArray())
            {
                if (e.time <= Time.time + 1e-5f)
                {
                    destroys.Remove(e);
                    if (!e.target.destroyed)
                    {
                        e.target.DestroyNow();
                    }
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
        }
    }
}
