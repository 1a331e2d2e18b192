/*
 * Promise step that asks the Facebook service to refresh the access token, raising OnDone on
 * success and OnBroke on failure.
 */
using Welnevan.Controller.Utils.Executor;
using System;
namespace Welnevan.Controller.Services.FacebookService.Updater.Promises
{
    public class RefreshAccessTokenPromise : IPromise
    {
        public event System.Action OnDone;

        public event System.Action OnBroke;

        private readonly ICarServices Services;

        public RefreshAccessTokenPromise(ICarServices services)
        {
            Services = services;
        }

        public void Execute()
        {
            Services.FacebookService.RefreshAccessToken(Finish, Fail);
        }

        /// <summary>
        /// The new token string is not used here; only success matters to the chain.
        /// </summary>
        private void Finish(string accessToken)
        {
            OnDone();
        }

        private void Fail()
        {
            OnBroke();
        }

    }
}
