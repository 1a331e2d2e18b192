/*
 * Collects actions from any thread under a lock and hands them over as a stack whose Pop order
 * matches the order they were queued. The same stack instance is returned on every call.
 */
using System;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.MainThread
{
    public class ThreadSafeQueue : IThreadSafeQueue
    {
        private readonly Stack<Action> CallbackStack = new Stack<Action>();
        private readonly Queue<Action> Callbacks = new Queue<Action>();

        private readonly object @lock = new object();

        public void ExecuteOnMainThread(Action action)
        {
            lock (@lock)
            {
                Callbacks.Enqueue(action);
            }
        }

        public Stack<Action> Deuque()
        {
            lock (@lock)
            {
                Action[] pending = Callbacks.ToArray();
                Callbacks.Clear();
                // Pushing in reverse makes Pop yield FIFO order: A, B, C queued are pushed as C,
                // B, A and popped as A, B, C.
                for (int i = pending.Length - 1; i >= 0; i--)
                {
                    CallbackStack.Push(pending[i]);
                }
            }

            return CallbackStack;
        }
    }
}
