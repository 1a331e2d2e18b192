/*
 * Builds an IExecutor from a first-enter flag and callbacks for the finished and Corupted
 * outcomes.
 */
using System;
using Welnevan.Controller.Utils.Executor;

namespace Welnevan.Controller.Services.UpdateService
{
    public interface IExecutorProvider
    {
        IExecutor CreateExecutor(bool IsFirstEnter, Action OnFinished, Action OnCorupted);
    }
}
