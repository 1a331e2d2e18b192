/*
 * Prunes sent-request entries whose expire time has passed, then reports done. Expired keys are
 * gathered in one pass and removed in a second.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Utils.Executor;
namespace Welnevan.Controller.Services.FacebookService.Updater.RequestPromises
{
    public class CheckSendRequestPromise : IPromise
    {
        public event Action OnDone;

        public event Action OnBroke;

        private readonly ICarServices Services;

        private readonly List<string> ToBeRemoved = new List<string>();

        public CheckSendRequestPromise(ICarServices services)
        {
            Services = services;
        }

        public void Execute()
        {
            var model = Services.RequestService.SentRequestsModel;

            // Two passes are needed because removing from a Dictionary while a foreach runs over
            // it throws InvalidOperationException.
            DetectExpiredRequests(model);
            RemoveExpiredRequests(model);
            Finish();
        }

        private void DetectExpiredRequests(Model.Social.SentRequestsModel model)
        {
            var time = Services.TimeService.Time;
            foreach (var item in model.IdToExpireTime)
            {
                // Only strictly earlier entries go: with a Time of 200, an entry expiring at 100
                // is removed, while entries at 200 or 300 stay.
                if (item.Value < time)
                {
                    ToBeRemoved.Add(item.Key);
                }
            }
        }

        private void RemoveExpiredRequests(Model.Social.SentRequestsModel model)
        {
            for (int i = 0; i < ToBeRemoved.Count; i++)
            {
                model.IdToExpireTime.Remove(ToBeRemoved[i]);
            }

            // Cleared so that the reused list starts empty on the next run.
            ToBeRemoved.Clear();
        }

        private void Finish()
        {
            OnDone();
        }
    }
}
