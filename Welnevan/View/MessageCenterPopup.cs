/*
 * Lists incoming friend requests as slots and lets the player answer them one at a time or all at
 * once. Build picks a state from the Facebook login and the game friend count, then shows either
 * the connect panel or the slot list. Each slot calls SendReply or SendAccept. These store the
 * request in currentModel, disable every button and subscribe a self-removing handler to the
 * request service. Success removes the slot and counts it, cancel re-enables the buttons, and any
 * other result closes the popup with a no-internet quit state. Closing always goes through the
 * show-out animation, whose callback reports the count and opens a follow-up popup chosen by
 * quitState.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.RequestService;
using Welnevan.Model;
using Welnevan.Model.Social;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;
using DataStoreService = Welnevan.Controller.Services.DataStoreService;

namespace Welnevan.View
{
    public class MessageCenterPopup : BaseGui, IMessageCenterPopup
    {
        public static string GUI = "MessageCenterScreen";

        /// <summary>
        /// Chosen by RefreshState. NOT_CONNECTED shows the connect panel, and only HAS_GAME_FRIENDS
        /// builds slots.
        /// </summary>
        private enum MessageCenterPopupState
        {
            NONE,
            NOT_CONNECTED,
            NO_GAME_FRIENDS,
            HAS_GAME_FRIENDS,
        }

        /// <summary>
        /// Set just before the show-out animation. OnShowOut uses it to open a connect popup or a
        /// Facebook failure popup, or else just to give input back.
        /// </summary>
        private enum MessageCenterPopupQuitState
        {
            NONE,
            NO_INTERNET,
            FB_FAIL,
        }

        private readonly ICarServices Services;
        private readonly Transform Container;

        /// <summary>
        /// Requests answered since the last Build; the count goes to analytics and the data store
        /// on show-out, only when it is above zero.
        /// </summary>
        private int sentCount;
        private MessageCenterPopupState state;
        private MessageCenterPopupQuitState quitState;
        /// <summary>
        /// The request whose service call is in flight. Result handlers read its id after the event
        /// arrives, and the disabled buttons keep a second call from replacing it.
        /// </summary>
        private IRequestModel currentModel;

        /// <summary>
        /// Slots keyed by request id. AddSlot uses Dictionary.Add, so a second slot for the same id
        /// throws.
        /// </summary>
        public Dictionary<string, IMessageCenterSlot> IdToSlot { get; set; }

        public GameObject GO { get { return go; } }

        public AbstractFacebookConnector FbConnector { get; set; }

        public MessageCenterPopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);

            // The connector reports login failure and success back to this popup through the two
            // callbacks.
            FbConnector = new MessageFacebookConnectorButton(Services, go, OnFacebookConnectFail, OnFacebookConnectSuccess);

            Container = getChild("MainWindow/SlotsBG/ContainerMask/ScrollingMask/ScrollingView/Container");

            AddListeners();

            getTextField("MainWindow/Ribbon/Level").text = Services.TranslationService.Translate("MessageCenterPopup_Title");
        }

        public void Back()
        {
            // Simulates a click on the close button, so Back follows the same close path.
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        /// <summary>
        /// Resets the per-opening state before anything reads it: the count and the slot dictionary
        /// start fresh and the animator is rebound. State must be refreshed before SetWindowByState
        /// reads it.
        /// </summary>
        public MessageCenterPopup Build()
        {
            sentCount = 0;

            IdToSlot = new Dictionary<string, IMessageCenterSlot>();

            Services.EventService.PopupChanged(PopupType.MESSAGE_CENTER);
            Services.InputService.Deactivate();

            Services.ViewService.CarView.ShowBlend();
            Services.AnalyticsService.Helper.OpenMessageIconFromMap();

            FbConnector.Init();
            go.GetComponent<Animator>().Rebind();

            addOnClickEvent("MainWindow/Empty/ButtonConnectAnim/ButtonConnect", OnFbLogin);

            enableButtons();

            RefreshState();
            SetWindowByState();

            return this;
        }

        public override void Destroy()
        {
            DestroySlots();
            FbConnector.Destroy();
        }

        public void Remove(string id)
        {
            // An id without a slot is ignored, so removing an already removed request does
            // nothing.
            if (IdToSlot.ContainsKey(id))
            {
                IdToSlot[id].Destroy();
                IdToSlot.Remove(id);
            }
        }

        /// <summary>
        /// Answers a heart ask. If the request is still in the service's list, a translated reply
        /// naming the current player goes to the asking player, and OnRepliesSent then deletes the
        /// request. If it is gone, the success path runs at once.
        /// </summary>
        public void SendReply(IRequestModel model)
        {
            Services.AnalyticsService.Helper.FBRequestFriendsForLives(1, "message_center");

            disableButtons();

            currentModel = model;

            if (Services.RequestService.Requests.Contains(model))
            {
                // Subscribing before the call means a result raised during SendReply is still
                // caught; OnRepliesSent removes itself on its first result.
                Services.RequestService.OnRepliesSent += OnRepliesSent;

                Services.RequestService.SendReply(
                    Services.TranslationService.Translate(
                        "RequestHeartAskReply_Message",
                        new Dictionary<string, object>
                        {
                            { "username", Services.PlayerService.Player.name }
                        }),
                    Services.TranslationService.Translate("RequestHeartAskReply_Title"),
                    new List<string> { model.FromPlayerId }
                );
            }
            else
            {
                OnRepliesSent(RequestResult.Success);
            }
        }

        /// <summary>
        /// Handles the accept button of slots that are not heart asks. If the service still holds
        /// the request, deleting it leads to OnRequestsDeleted, which may add a life; otherwise the
        /// slot is removed and no life is given.
        /// </summary>
        public void SendAccept(IRequestModel model)
        {
            disableButtons();

            currentModel = model;

            if (Services.RequestService.Requests.Contains(model))
            {
                Services.RequestService.OnRequestsDeleted += OnRequestsDeleted;
                Services.RequestService.Delete(model);
            }
            else
            {
                Remove(currentModel.id);
                enableButtons();
            }
        }

        /// <summary>
        /// Besides the popup's own buttons, every slot and the Facebook connector are disabled, so
        /// no second request can start while currentModel is in use.
        /// </summary>
        protected override void disableButtons()
        {
            base.disableButtons();

            foreach (KeyValuePair<string, IMessageCenterSlot> id_slot in IdToSlot)
            {
                id_slot.Value.DisableButtons();
            }

            FbConnector.Disable();
        }

        protected override void enableButtons()
        {
            base.enableButtons();

            foreach (KeyValuePair<string, IMessageCenterSlot> id_slot in IdToSlot)
            {
                id_slot.Value.EnableButtons();
            }

            FbConnector.Enable();
        }

        /// <summary>
        /// Login is checked first, so a logged-out player is NOT_CONNECTED whatever the friend list
        /// holds; a logged-in player with zero game friends gets NO_GAME_FRIENDS.
        /// </summary>
        private void RefreshState()
        {
            if (!Services.FacebookService.IsLoggedIn)
            {
                state = MessageCenterPopupState.NOT_CONNECTED;
            }
            else if (HasGameFriends())
            {
                state = MessageCenterPopupState.HAS_GAME_FRIENDS;
            }
            else
            {
                state = MessageCenterPopupState.NO_GAME_FRIENDS;
            }
        }

        private void SetWindowByState()
        {
            // The connect panel and the slot background exclude each other: exactly one of them is
            // active in any state.
            getChild("MainWindow/Empty").gameObject.SetActive(state == MessageCenterPopupState.NOT_CONNECTED);
            getChild("MainWindow/SlotsBG").gameObject.SetActive(state != MessageCenterPopupState.NOT_CONNECTED);

            // NO_GAME_FRIENDS selects the connected description; every other state selects the
            // not-connected one.
            getTextField("MainWindow/Empty/Description").text = Services.TranslationService.Translate(GetDescriptionLockitByState());
            getTextField("MainWindow/SlotsBG/ButtonAcceptAllAnim/ButtonAcceptAll/Text").text = Services.TranslationService.Translate("MessageCenterPopup_ButtonSendAndAccept");

            // Any other state clears the slots, e.g. after a login that finds no game friends.
            if (state == MessageCenterPopupState.HAS_GAME_FRIENDS)
            {
                CreateSlots();
            }
            else
            {
                DestroySlots();
            }
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);
            addOnClickEvent("MainWindow/Empty/ButtonBuyAnim/ButtonBuy", OnButtonClick);
            addOnClickEvent("MainWindow/SlotsBG/ButtonAcceptAllAnim/ButtonAcceptAll", OnAcceptAll);

            // Fetching or adding the FxComponent ensures the show-out callback is registered even
            // when the prefab has none; OnShowOut is the only place the popup is actually hidden.
            GetOrCreateFxComponent().SetCallback("MessageCenterScreenShowOut", OnShowOut, 0.95f);
        }

        private void OnFbLogin()
        {
            Services.AnalyticsService.Helper.FBLoginButtonClicked("map", "messages_window");
        }

        /// <summary>
        /// After a successful login the state is recomputed and the window rebuilt, which can turn
        /// the connect panel into the slot list.
        /// </summary>
        private void OnFacebookConnectSuccess()
        {
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Connect.ToString(), "MessageCenter");
            Services.DataStoreService.FacebookInfo(DataStoreService.FacebookSource.MessageCenter);

            RefreshState();

            SetWindowByState();
        }

        private bool HasGameFriends()
        {
            return Services.FriendService.GameFriends.Count > 0;
        }

        private FxComponent GetOrCreateFxComponent()
        {
            FxComponent fx = go.GetComponent<FxComponent>();

            if (fx == null)
            {
                fx = go.AddComponent<FxComponent>();
            }

            return fx;
        }

        private void OnCloseClicked()
        {
            Hide(MessageCenterPopupQuitState.NONE);
        }

        private void OnButtonClick()
        {
            // The empty-panel button logs invite analytics and then calls the branch share.
            Services.DataStoreService.ActionHelper.Window("invite", InviteSource.MessageCenter.ToString(), "request");
            Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Invite, AnalyticsService.GaEvent.MessageCenter, "OpenEmpty");
            Services.BranchService.Share();
        }

        private void OnAcceptAll()
        {
            // With no requests in the service, the click does nothing and the buttons stay
            // enabled.
            if (Services.RequestService.Requests.Count == 0)
            {
                return;
            }

            disableButtons();

            // The result of the helper's AcceptAll call arrives in OnAcceptCompleted.
            Services.RequestService.Helper.OnCompleted += OnAcceptCompleted;
            Services.RequestService.Helper.AcceptAll();
        }

        /// <summary>
        /// Runs from the show-out animation callback. It reports the sent count, resets the popup
        /// type and the blend, hides the popup, and then branches on quitState.
        /// </summary>
        private void OnShowOut(GameObject obj)
        {
            if (sentCount > 0)
            {
                Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Requests, AnalyticsService.GaEvent.MessageCenter, "Send", sentCount);
                Services.DataStoreService.ActionHelper.Lives("send", sentCount);
            }

            Services.AnalyticsService.Helper.CloseMessageIconFromMap();

            Services.EventService.PopupChanged(PopupType.NONE);

            Services.ViewService.CarView.HideBlend();

            Services.PopupService.Hide(this);

            if (quitState == MessageCenterPopupQuitState.NO_INTERNET)
            {
                // Both failure branches pass ShowMessageCenter so that the follow-up popup can
                // reopen this screen; input is reactivated only on a normal close.
                Services.PopupService.ShowConnect(ConnectPopupState.DEFAULT, ShowMessageCenter);
            }
            else if (quitState == MessageCenterPopupQuitState.FB_FAIL)
            {
                Services.PopupService.ShowFacebookFail(ShowMessageCenter);
                Services.AnalyticsService.Helper.FailFacebookLoginInMessageWindowFromMap();
            }
            else
            {
                Services.InputService.Activate();
            }
        }

        private void CreateSlots()
        {
            // Adds one slot per request, in the order of the service's list, under the scrolling
            // container.
            List<IRequestModel> requests = Services.RequestService.Requests;

            for (int i = 0; i < requests.Count; i++)
            {
                AddSlot(requests[i]);
            }
        }

        private void AddSlot(IRequestModel request)
        {
            MessageCenterSlot slot = new MessageCenterSlot(Services, request, this);
            // Passing false keeps the slot's local position and scale relative to the container
            // rather than its world placement.
            slot.Go.transform.SetParent(Container, false);

            IdToSlot.Add(request.id, slot);
        }

        private void DestroySlots()
        {
            foreach (KeyValuePair<string, IMessageCenterSlot> request in IdToSlot)
            {
                request.Value.Destroy();
            }

            IdToSlot.Clear();
        }

        private string GetDescriptionLockitByState()
        {
            if (state == MessageCenterPopupState.NO_GAME_FRIENDS)
            {
                return "MessageCenterPopup_DescriptionConnected";
            }

            return "MessageCenterPopup_DescriptionNotConnected";
        }

        private void ShowMessageCenter()
        {
            Services.PopupService.ShowMessageCenter();
        }

        private void OnRepliesSent(RequestResult result)
        {
            // Unsubscribed first, so this handler reacts only to the send it was attached for.
            Services.RequestService.OnRepliesSent -= OnRepliesSent;

            if (result == RequestResult.Success)
            {
                // A sent reply is followed by deleting the request; if the service has already
                // dropped it, OnDeleted is called directly with Success.
                if (Services.RequestService.Requests.Contains(currentModel))
                {
                    Services.RequestService.OnRequestsDeleted += OnDeleted;
                    Services.RequestService.Delete(currentModel);
                }
                else
                {
                    OnDeleted(RequestResult.Success);
                }
            }
            else if (result == RequestResult.Cancel)
            {
                enableButtons();
            }
            else
            {
                // Any result other than Success or Cancel closes the popup, and then the connect
                // popup is shown.
                Hide(MessageCenterPopupQuitState.NO_INTERNET);
            }
        }

        private void OnDeleted(RequestResult result)
        {
            // Follows the same self-removing pattern; a successful deletion removes the slot and
            // counts one sent request.
            Services.RequestService.OnRequestsDeleted -= OnDeleted;

            if (result == RequestResult.Success)
            {
                Remove(currentModel.id);
                enableButtons();

                sentCount++;
            }
            else if (result == RequestResult.Cancel)
            {
                enableButtons();
            }
            else
            {
                Hide(MessageCenterPopupQuitState.NO_INTERNET);
            }
        }

        private void OnRequestsDeleted(RequestResult result)
        {
            Services.RequestService.OnRequestsDeleted -= OnRequestsDeleted;

            if (result == RequestResult.Success)
            {
                // A life is added only when the life service does not report full, e.g. 3 lives
                // become 4; the slot is removed and counted either way.
                if (!Services.LifeService.IsFull())
                {
                    Services.GameStateService.SetLifesAndDispatch(Services.GameStateService.GameState.stats.lifes + 1);
                    Services.AnalyticsService.Helper.LifesFromRquest(1);
                    Services.DataStoreService.ActionHelper.Lives("gained", "gift");
                }

                Remove(currentModel.id);
                enableButtons();
                sentCount++;
            }
            else if (result == RequestResult.Cancel)
            {
                enableButtons();
            }
            else
            {
                Hide(MessageCenterPopupQuitState.NO_INTERNET);
            }
        }

        private void OnAcceptCompleted(RequestResult result)
        {
            if (result == RequestResult.Success)
            {
                // The count is added before DestroySlots clears the dictionary, e.g. five open
                // slots add five; adding it afterwards would add zero.
                sentCount += IdToSlot.Count;

                DestroySlots();
                enableButtons();
            }
            else if (result == RequestResult.Cancel)
            {
                enableButtons();
            }
            else
            {
                Hide(MessageCenterPopupQuitState.NO_INTERNET);
            }
        }

        private void Hide(MessageCenterPopupQuitState popupQuitState)
        {
            // Buttons are disabled before the animation so that nothing can start another request
            // while the popup plays out.
            disableButtons();

            quitState = popupQuitState;

            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnFacebookConnectFail()
        {
            // Same as Hide with FB_FAIL, so OnShowOut opens the Facebook failure popup.
            quitState = MessageCenterPopupQuitState.FB_FAIL;

            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons();
        }
    }
}
