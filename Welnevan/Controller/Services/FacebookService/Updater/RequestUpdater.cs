/*
 * Refreshes Facebook requests by chaining three promises on an executor: prune expired sent
 * requests, load incoming requests, then check the stored requests for expiry, raising OnSuccess
 * or OnFail. Each promise is built by reflection on first use and cached by type, so its state
 * lasts as long as the updater.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.FacebookService.Updater.RequestPromises;
using Welnevan.Controller.Utils.Executor;
namespace Welnevan.Controller.Services.FacebookService.Updater
{
    [LogAttributes("RequestUpdater")]
    public class RequestUpdater : IRequestUpdater
    {
        public event Action OnSuccess;

        public event Action OnFail;

        public IExecutor Executor { get; set; }

        private readonly ICarServices Services;

        public RequestUpdater(ICarServices services)
        {
            Services = services;
            Executor = new Executor();
        }

        public void Update()
        {
            Executor.Always(CheckSendRequestPromise)
                    .Always(GetRequestsPromise)
                    .Than(CheckRequestsPromise)
                    .OnCorupted(OnReject)
                    .OnFinished(OnResolve)
                    .Execute();
        }

        private void OnResolve()
        {
            // An event is null when nobody has subscribed, hence the checks here and in OnReject.
            if (OnSuccess != null)
            {
                OnSuccess();
            }
        }

        private void OnReject()
        {
            if (OnFail != null)
            {
                OnFail();
            }
        }

        private readonly Dictionary<Type, IPromise> TypeToPromiseMap = new Dictionary<Type, IPromise>();
        private IPromise GetRequestsPromise { get { return GetOrCreatePromise(typeof(GetRequestPromise)); } }
        private IPromise CheckRequestsPromise { get { return GetOrCreatePromise(typeof(CheckRequestPromise)); } }
        private IPromise CheckSendRequestPromise { get { return GetOrCreatePromise(typeof(CheckSendRequestPromise)); } }

        private IPromise GetOrCreatePromise(Type t)
        {
            IPromise p = null;
            if (!TypeToPromiseMap.TryGetValue(t, out p))
            {
                // Activator.CreateInstance needs a public constructor that takes the services
                // object, and each of the three promise types here has one.
                TypeToPromiseMap.Add(t, p = (IPromise)Activator.CreateInstance(t, Services));
            }
            return p;
        }
    }
}
