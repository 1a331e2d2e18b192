/*
 * A self-typed object pool. Create pops a recycled instance or constructs a new one, and Dispose
 * runs OnDestroy and pushes the instance back. The stack and counters are static, so each closed
 * type T has its own.
 */
using System.Collections.Generic;

namespace Welnevan.Controller.Utils.Pool {
    public abstract class Pool<T> : AbstractPool, System.IDisposable where T : Pool<T>, new() {

        public static int inUse = 0;

        public static int inStack = 0;

        protected static readonly Stack<T> Stack = new Stack<T>(32);

        /// <summary>
        /// Starts as true, so an instance made with new T() outside Create treats Dispose as a
        /// no-op until Create hands it out.
        /// </summary>
        private bool disposed = true;

        protected Pool () {}

        protected abstract void OnDestroy ();

        public static T Create () {
            T result;
            if (Stack.Count > 0) {
                result = Stack.Pop();
                inStack--;
            }
            else {
                result = new T();
            }
            inUse++;
            result.disposed = false;
            return result;
        }

        public void Dispose() {
            // This guard lets Dispose and the finalizer both call in without pushing the same
            // instance twice.
            if (disposed) return;

            OnDestroy();

            disposed = true;
            Stack.Push(this as T);
            inUse--;
            inStack++;
        }

        ~Pool () {
            Dispose();
        }
    }
}
