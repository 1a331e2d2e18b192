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
                while (Callbacks.Count > 0)
                {
                    CallbackStack.Push(Callbacks.Dequeue());
                }
            }

            return CallbackStack;
        }
    }
}
