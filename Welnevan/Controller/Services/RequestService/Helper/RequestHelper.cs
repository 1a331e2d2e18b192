/*
 * Accepts every pending request in one pass. Heart asks are answered with a translated reply to
 * the askers, any other request counts as one life to grant, and then all requests are deleted.
 * Control moves asynchronously through RequestService events. AcceptAll either sends replies or
 * goes straight to deletion, OnSent starts deletion on success, and OnDeleted counts down the
 * per-request deletion callbacks. On the last callback it grants lives, raises OnCompleted and
 * logs the sent count.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Model;
using Welnevan.Model.Social;

namespace Welnevan.Controller.Services.RequestService.Helper
{
    public class RequestHelper : IRequestHelper
    {
        public event Action<RequestResult> OnCompleted;
        private readonly ICarServices Services;

        /// <summary>
        /// Set by GetRepliesToSendAndSetLifesToAdd and read only after deletion finishes, so it
        /// carries state across the asynchronous steps.
        /// </summary>
        private int lifesToAdd;
        /// <summary>
        /// Deletion callbacks still expected. OnDeleted counts this down to zero.
        /// </summary>
        private int count;
        private int sentCount;

        public RequestHelper(ICarServices services)
        {
            Services = services;
        }

        public void AcceptAll()
        {
            // Reset so that a run with no replies logs no "Send" analytics from a previous run.
            sentCount = 0;
            List<string> repliesToSent = GetRepliesToSendAndSetLifesToAdd();
            sentCount = repliesToSent.Count;

            if (repliesToSent.Count > 0)
            {
                ExecuteSendReplies(repliesToSent);
            }
            else
            {
                ExecuteDelete();
            }
        }

        private void ExecuteSendReplies(List<string> repliesToSent)
        {
            // Subscribed just before sending. OnSent removes itself on its first call, whatever
            // the result.
            Services.RequestService.OnRepliesSent += OnSent;
            Services.RequestService.SendReply(Services.TranslationService.Translate("RequestHeartAskReply_Message", new Dictionary<string, object>
            {
                { "username", Services.PlayerService.Player.name }
            }), Services.TranslationService.Translate("RequestHeartAskReply_Title"), repliesToSent);
        }

        private void ExecuteDelete()
        {
            // Snapshot taken before DeleteAll, because each deletion raises OnRequestsDeleted
            // once. With no requests, DeleteAll raises nothing, so OnDeleted does not run and
            // OnCompleted is not raised.
            count = Services.RequestService.Requests.Count;
            Services.RequestService.OnRequestsDeleted += OnDeleted;
            Services.RequestService.DeleteAll();
        }

        private void OnSent(RequestResult result)
        {
            Services.RequestService.OnRepliesSent -= OnSent;
            if (result == RequestResult.Success)
            {
                // A successful reply goes on to deletion. OnCompleted is then raised from
                // OnDeleted instead of here.
                ExecuteDelete();
                return;
            }

            if (OnCompleted != null)
            {
                OnCompleted.Invoke(result);
            }
        }

        private void OnDeleted(RequestResult result)
        {
            // Only the result of the final callback is passed on. Earlier failures do not change
            // what is reported.
            count -= 1;
            if (count == 0)
            {
                Services.RequestService.OnRequestsDeleted -= OnDeleted;
                // Lives are granted only when that final deletion result is Success.
                AddLifesIfCan(result == RequestResult.Success);

                if (OnCompleted != null)
                {
                    OnCompleted.Invoke(result);
                }

                if (sentCount > 0)
                {
                    Services.AnalyticsService.DesignEvent(GaEvent.Requests, GaEvent.MessageCenter, "Send", sentCount);
                    Services.DataStoreService.ActionHelper.Lives("send", sentCount);
                }
            }
        }

        private void AddLifesIfCan(bool result)
        {
            if (result && lifesToAdd > 0 && !Services.LifeService.IsFull())
            {
                int maxLifes = Services.SettingsService.GetParameters().maxLifes;
                int currentLifes = Services.GameStateService.GameState.stats.lifes;
                // Capped at the maximum. For example, 3 current lives, 4 to add and a max of 5
                // give 5, and analytics records 2.
                int finalLifes = Math.Min(currentLifes + lifesToAdd, maxLifes);

                Services.AnalyticsService.Helper.LifesFromRquest(finalLifes - currentLifes);
                Services.GameStateService.SetLifesAndDispatch(finalLifes);
                Services.DataStoreService.ActionHelper.Lives("gained", "gift");
            }
        }

        private List<string> GetRepliesToSendAndSetLifesToAdd()
        {
            lifesToAdd = 0;
            List<string> ids = new List<string>();
            List<IRequestModel> requests = Services.RequestService.Requests;

            for (int i = 0; i < requests.Count; i++)
            {
                // Heart asks are collected as reply recipients. Every other request type adds one
                // life.
                if (requests[i].type == REQUEST_TYPE.HEART_ASK)
                {
                    ids.Add(requests[i].FromPlayerId);
                }
                else
                {
                    lifesToAdd++;
                }
            }
            return ids;
        }
    }
}
