/*
 * Holds the player's incoming requests and wraps sending asks, sending replies and deleting
 * requests, turning each Facebook callback into a RequestResult event. Request models are cached
 * by id, and the current list is replaced through SetRequests. Deletion goes through a new
 * RequestEraser per request, which calls back into OnRequestDeleted. Successful asks record each
 * recipient's expiry time in SentRequestsModel, which is loaded from local storage at construction
 * and saved on application pause. Losing the social connection clears the request list.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.RequestService.Helper;
using Welnevan.Model;
using Welnevan.Model.Facebook;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Social;

namespace Welnevan.Controller.Services.RequestService
{
    public class RequestService : IRequestService
    {
        /// <summary>
        /// Key in the app-request result that lists recipient ids. Success depends on it being
        /// present.
        /// </summary>
        private const string facebookTo = "to";
        private readonly ICarServices Services;

        public event Action<RequestResult> OnRepliesSent;
        public event Action<RequestResult> OnRequestsDeleted;
        public event Action<RequestResult> OnAskForRequestsSent;
        public event Action OnRequestsCountChange;

        public SentRequestsModel SentRequestsModel { get; private set; }
        public List<IRequestModel> Requests { get; private set; }

        /// <summary>
        /// Entries are never removed, so a repeated Facebook id always yields the same model
        /// instance.
        /// </summary>
        private readonly Dictionary<string, IRequestModel> requestMap = new Dictionary<string, IRequestModel>();
        /// <summary>
        /// Per-type request settings, fetched from SettingsService on first use in IsExpired.
        /// </summary>
        private readonly Dictionary<REQUEST_TYPE, Request> requestTypesMap = new Dictionary<REQUEST_TYPE, Request>();

        public int RequestsCount
        {
            get
            {
                if (Requests == null)
                {
                    return 0;
                }

                return Requests.Count;
            }
        }

        public IRequestHelper Helper { get; private set; }

        public RequestService(ICarServices services)
        {
            Services = services;
            // The helper subscribes to this service's events, so it shares the Requests list seen
            // here.
            Helper = new RequestHelper(services);
            Requests = new List<IRequestModel>();
            LoadOrCreateSentRequestsModel();

            // Listeners registered for the service's lifetime, with no matching removal here.
            Services.EventService.AddListener<SocialConnectionChangeEvent>(OnSocialConnectionChanged);
            Services.AppStateService.OnApplicationPause += OnApplicationPause;
        }

        public IRequestModel GetRequest(FbRequest fbRequest)
        {
            if (!requestMap.ContainsKey(fbRequest.id))
            {
                requestMap.Add(fbRequest.id, new RequestModel(fbRequest));
            }
            return requestMap[fbRequest.id];
        }

        public void SetRequests(List<IRequestModel> requests)
        {
            // Replaces the list reference rather than merging into it, and notifies listeners even
            // if the count did not change.
            Requests = requests;
            if (OnRequestsCountChange != null)
            {
                OnRequestsCountChange.Invoke();
            }
        }

        public void SendAskFor(string message, string title, List<string> to)
        {
            Services.FacebookService.AppRequest(message, to, null, null, null, REQUEST_TYPE.HEART_ASK.ToString(), title, OnAskForSend);
        }

        public void SendReply(string message, string title, List<string> to)
        {
            Services.FacebookService.AppRequest(message, to, null, null, null, REQUEST_TYPE.HEART_ASK_REPLY.ToString(), title, OnReplySend);
        }

        public void Delete(IRequestModel request)
        {
            // A request not in the list is treated as already gone and reported as a synchronous
            // Success. Listeners that count callbacks still get exactly one per Delete call.
            if (Requests.Contains(request))
            {
                new RequestEraser(Services.FacebookService, Services.AnalyticsService, this).Delete(request);
            }
            else
            {
                OnRequestDeleted(request, RequestResult.Success);
            }
        }

        public void DeleteAll()
        {
            // Delete raises OnRequestsDeleted once per request, which RequestHelper relies on to
            // detect the end of deletion.
            for (int i = 0; i < Requests.Count; i++)
            {
                Delete(Requests[i]);
            }
        }

        public void OnRequestDeleted(IRequestModel model, RequestResult result)
        {
            // Failed deletions leave the request in the list, and the count-change event fires
            // only on success.
            if (result == RequestResult.Success)
            {
                Requests.Remove(model);
            }

            if (OnRequestsDeleted != null)
            {
                OnRequestsDeleted.Invoke(result);
            }

            if (result == RequestResult.Success && OnRequestsCountChange != null)
            {
                OnRequestsCountChange.Invoke();
            }
        }

        public bool IsExpired(IRequestModel request)
        {
            Request config = null;
            if (!requestTypesMap.TryGetValue(request.type, out config))
            {
                config = Services.SettingsService.GetRequestByType(request.type);
                requestTypesMap.Add(request.type, config);
            }

            // Strictly greater. A lifetime equal to the configured lifeTime is not yet expired.
            return request.lifetime > config.lifeTime;
        }

        private void OnReplySend(IAppRequestResult result)
        {
            RequestResult requestResult = GetRequestResult(result);
            if (OnRepliesSent != null)
            {
                OnRepliesSent.Invoke(requestResult);
            }
        }

        private void OnAskForSend(IAppRequestResult result)
        {
            RequestResult requestResult = GetRequestResult(result);
            // Recipients are stored only on Success, which guarantees the "to" key
            // SaveRequestsSent reads.
            if (requestResult == RequestResult.Success)
            {
                SaveRequestsSent(result);
            }

            if (OnAskForRequestsSent != null)
            {
                OnAskForRequestsSent.Invoke(requestResult);
            }
        }

        private void SaveRequestsSent(IAppRequestResult result)
        {
            long expireTime = Services.SettingsService.GetRequestByType(REQUEST_TYPE.HEART_ASK).lifeTime;
            // The "to" value is a comma-separated id list. For example, "11,22" gives two
            // recipients.
            string[] recipientsFacebookIds = ((string)result.ResultDictionary[facebookTo]).Split(new char[] { ',' });
            for (int i = 0; i < recipientsFacebookIds.Length; i++)
            {
                // The indexer overwrites any earlier expiry for the same recipient. Expiry is the
                // current time plus the configured HEART_ASK lifetime.
                SentRequestsModel.IdToExpireTime[recipientsFacebookIds[i]] = Services.TimeService.Time + expireTime;
            }
        }

        private void LoadOrCreateSentRequestsModel()
        {
            if (Services.LocalStorageService.DoesExist<SentRequestsModel>())
            {
                SentRequestsModel = Services.LocalStorageService.Load<SentRequestsModel>();
            }

            // Covers both a missing save and a Load that returns null.
            if (SentRequestsModel == null)
            {
                SentRequestsModel = new SentRequestsModel();
            }
        }

        private void OnApplicationPause()
        {
            // State persists only on pause, so changes made after the last pause are not saved by
            // this service.
            Services.LocalStorageService.Save<SentRequestsModel>(SentRequestsModel);
        }

        private void OnSocialConnectionChanged(SocialConnectionChangeEvent e)
        {
            if (e.connected == false)
            {
                SetRequests(new List<IRequestModel>());
            }
        }

        private RequestResult GetRequestResult(IAppRequestResult result)
        {
            if (!String.IsNullOrEmpty(result.Error)) return RequestResult.Error;
            if (result.Cancelled) return RequestResult.Cancel;

            // Success requires the "to" key, so a response without recipients is reported as
            // Empty.
            if (result.ResultDictionary == null || !result.ResultDictionary.ContainsKey(facebookTo))
            {
                return RequestResult.Empty;
            }

            return RequestResult.Success;
        }
    }
}
