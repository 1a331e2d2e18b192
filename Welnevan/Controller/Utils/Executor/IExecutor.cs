/*
 * Chains IPromise steps with Than and Always, each of which returns an IExecutor so calls can
 * follow on; it also registers finished and Corupted callbacks and runs with Execute.
 */
using System;

namespace Welnevan.Controller.Utils.Executor
{
    public interface IExecutor
    {
        bool Finished { get; }
        bool Corupted { get; }

        IExecutor Than(IPromise promise);

        IExecutor Always(IPromise promise);

        IExecutor OnFinished(Action action);

        IExecutor OnCorupted(Action action);

        void Execute();
    }
}
