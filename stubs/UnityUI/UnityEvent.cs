// Stand-in for Unity's UnityEngine.Events (the engine is not here): events that hold runtime listeners and call them on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal abstract void ClearListeners();

        public void RemoveAllListeners()
        {
            ClearListeners();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.RemoveAll(l => l.Equals(call));
        }

        // Listeners added or removed while it runs take effect from the next Invoke, as in Unity.
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }

        internal override void ClearListeners()
        {
            listeners.Clear();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.RemoveAll(l => l.Equals(call));
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }

        internal override void ClearListeners()
        {
            listeners.Clear();
        }
    }
}
