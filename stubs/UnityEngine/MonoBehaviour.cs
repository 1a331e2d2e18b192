// Stand-in for Unity's UnityEngine.MonoBehaviour (the engine is not here): the engine calls Awake/OnEnable/Start/Update/OnDisable/OnDestroy by name; coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enabledNotified;
        internal bool started;
        internal bool registered;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Lifecycle.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Lifecycle.StopCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Lifecycle.StopCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Lifecycle.StopAllCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            Lifecycle.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Lifecycle.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Lifecycle.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Lifecycle.CancelInvoke(this, methodName);
        }

        public bool IsInvoking()
        {
            return Lifecycle.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Lifecycle.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal override void OnCloned()
        {
            awoken = false;
            enabledNotified = false;
            started = false;
            registered = false;
        }
    }
}
