/*
 * Declares two update-driven contracts that report their outcome through OnSuccess and OnFail
 * events; only IFacebookUpdater also exposes an IsCompleted flag.
 */
using System;
using Facebook.Unity;

namespace Welnevan.Controller.Services.FacebookService.Updater
{
    public interface IFacebookUpdater
    {
        event Action OnSuccess;
        event Action OnFail;
        bool IsCompleted { get; }
        void Update();
    }
    public interface IRequestUpdater{
        event Action OnSuccess;
        event Action OnFail;
        void Update();
    }
}
