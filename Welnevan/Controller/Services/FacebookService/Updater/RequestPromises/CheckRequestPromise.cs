/*
 * Walks the stored incoming requests and deletes each one the request service reports as expired,
 * then reports done; it never raises OnBroke.
 */
using System;
using Welnevan.Controller.Utils.Executor;
using Welnevan.Model.Social;
namespace Welnevan.Controller.Services.FacebookService.Updater.RequestPromises
{
    public class CheckRequestPromise : IPromise
    {
        public event Action OnDone;

        public event Action OnBroke;

        private readonly ICarServices Services;
        public CheckRequestPromise(ICarServices services)
        {
            Services = services;
        }

        public void Execute()
        {
            for (int i = 0; i < Services.RequestService.Requests.Count; i++)
            {
                CheckRequest(Services.RequestService.Requests[i]);
            }
            Finish();
        }

        private void CheckRequest(IRequestModel requestModel)
        {
            // Whether a request has expired is decided by RequestService.IsExpired; this promise
            // only deletes.
            if (Services.RequestService.IsExpired(requestModel))
            {
                Services.RequestService.Delete(requestModel);
            }
        }

        private void Finish()
        {
            OnDone();
        }
    }
}
