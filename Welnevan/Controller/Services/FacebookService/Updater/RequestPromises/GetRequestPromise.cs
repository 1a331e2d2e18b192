/*
 * Loads the player's incoming Facebook requests, deletes empty or repeated ones on Facebook and
 * stores the rest in the request service. Repeats are judged within one batch: a second heart ask
 * or a second heart reply from the same sender is dropped. The kept count goes to analytics, and
 * once per instance the raw count goes to the data store.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Welnevan.Controller.Utils.Executor;
using Welnevan.Model;
using Welnevan.Model.Facebook;
using Welnevan.Model.Social;
namespace Welnevan.Controller.Services.FacebookService.Updater.RequestPromises
{
    public class GetRequestPromise : IPromise
    {
        public event Action OnDone;

        public event Action OnBroke;

        private readonly ICarServices Services;
        /// <summary>
        /// Request data is compared with the enum member names as text.
        /// </summary>
        private readonly string HeartAskRequest = REQUEST_TYPE.HEART_ASK.ToString();
        private readonly string HeartReplyRequest = REQUEST_TYPE.HEART_ASK_REPLY.ToString();
        private readonly HashSet<string> AskFromIds = new HashSet<string>();
        private readonly HashSet<string> ReplyFromIds = new HashSet<string>();
        /// <summary>
        /// Cleared after the first successful load, so the data store hears only once per instance;
        /// RequestUpdater keeps its instance for its own lifetime.
        /// </summary>
        private bool sendToDataStore = true;

        public GetRequestPromise(ICarServices services)
        {
            Services = services;
        }

        public void Execute()
        {
            Services.FacebookService.LoadRequests(OnLoadCallback, Fail, new[] { "id", "data", "from", "created_time" });
        }

        private void OnLoadCallback(List<FbRequest> response)
        {
            var requestList = new List<IRequestModel>();
            for (int i = 0; i < response.Count; i++)
            {
                ParseResponse(response[i], requestList);
            }

            Services.RequestService.SetRequests(requestList);
            // For example, two asks from A and a reply from B give a kept list of 2 for analytics,
            // while the data store gets the raw count of 3.
            Services.AnalyticsService.Helper.StartRequestSession(requestList.Count);

            if (sendToDataStore)
            {
                Services.DataStoreService.ActionHelper.Requests(response.Count);
                sendToDataStore = false;
            }

            // Clearing keeps duplicate detection to one batch, so a sender seen in one load can
            // count again in the next.
            ReplyFromIds.Clear();
            AskFromIds.Clear();
            Finish();
        }

        private void ParseResponse(FbRequest response, List<IRequestModel> list)
        {
            // Requests with no data, or repeated from the same sender, are deleted on Facebook
            // with the result ignored and left out of the list.
            if (IsEmptyOrNotUnique(response))
            {
                //delete.
                Services.FacebookService.ApiDelete(response.id, result => { });
            }
            else
            {
                AddRequestToList(response, list);
            }
        }

        private void AddRequestToList(FbRequest response, List<IRequestModel> list)
        {
            // Any data other than the ask type is recorded as a reply here, but IsEmptyOrNotUnique
            // checks repeats only for the exact reply type, so other types are never dropped as
            // repeats.
            if (response.data == HeartAskRequest)
            {
                AskFromIds.Add(response.from.id);
            }
            else
            {
                ReplyFromIds.Add(response.from.id);
            }
            list.Add(Services.RequestService.GetRequest(response));
        }

        private void Finish()
        {
            OnDone();
        }

        private void Fail()
        {
            OnBroke();
        }

        private bool IsEmptyOrNotUnique(FbRequest response)
        {
            return response.data == null ||
                    (response.data == HeartReplyRequest && ReplyFromIds.Contains(response.from.id)) ||
                    (response.data == HeartAskRequest && AskFromIds.Contains(response.from.id));
        }
    }
}
