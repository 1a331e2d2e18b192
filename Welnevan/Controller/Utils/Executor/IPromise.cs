/*
 * Unit of work started by Execute, which signals either OnDone or OnBroke.
 */
using System;

namespace Welnevan.Controller.Utils.Executor
{
    public interface IPromise
    {
        event Action OnDone;

        event Action OnBroke;

        void Execute();
    }
}
