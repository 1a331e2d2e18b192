/*
 * An Updatable service holding a settable queue. The queue's ExecuteOnMainThread accepts actions,
 * and its Deuque returns them as a Stack.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.MainThread
{
    public interface IMainThreadService : Updatable
    {
        IThreadSafeQueue Queue { get; set; }
    }

    public interface IThreadSafeQueue
    {
        void ExecuteOnMainThread(Action action);

        System.Collections.Generic.Stack<Action> Deuque();
    }
}
