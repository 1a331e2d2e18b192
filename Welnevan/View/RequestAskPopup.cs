/*
 * Lets the player pick friends and send them a request. Build resets state and rebuilds one pooled
 * RequestSlot per requestable friend, all selected at the start. IdToSlot maps each playerId to
 * its slot, and ToSend holds the ids currently selected, kept in step by Clicked and the
 * select-all checker. Send subscribes to the request service's completion event and starts a
 * 5-second timeout, and either path unsubscribes. The show-out callback then either reopens the
 * flow behind a connect popup after an error, or restores input and calls OnClose.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.RequestService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
	public class RequestAskPopup : BaseGui, IBaseCarPopup, IRequestPopup
	{
		public new GameObject GO => go;
		public static string GUI = "RequestAskScreen";

		private readonly Controller.Services.ICarServices Services;
		private readonly Transform Container;

		/// <summary>
		/// ERROR makes OnShowOut open the connect popup instead of calling OnClose; Build resets it
		/// to DEFAULT.
		/// </summary>
		private RequestAskPopupQuitState quitState;
		private Action OnClose;
		private ITween tween;

		public Dictionary<string, IRequestSlot> IdToSlot { get; private set; }
		/// <summary>
		/// Ids of the selected friends; AddSlot fills it with every friend, so all start selected.
		/// </summary>
		private readonly HashSet<string> ToSend = new HashSet<string>();

		public RequestAskPopup(Controller.Services.ICarServices services) : base(services.AudioService)
		{
			this.Services = services;
			IdToSlot = new Dictionary<string, IRequestSlot>();

			go = services.PrefabFactoryService.Create(GUI);
			Container = getChild("MainWindow/SlotsBG/ContainerMask/ScrollingMask/ScrollingView/Container");

			AddListeners();
			SetTexts();
		}

		public void Back()
		{
			InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
		}

		public RequestAskPopup Build(Action onClose)
		{
			OnClose = onClose;
			quitState = RequestAskPopupQuitState.DEFAULT;
			Services.EventService.PopupChanged(PopupType.REQUEST_ASK);
			this.Services.ViewService.CarView.ShowBlend(0.4f, 0, 0, 0);
			this.Services.InputService.Deactivate();
			enableButtons();
			Update();
			return this;
		}

		public override void Destroy()
		{
			DestroySlots();
		}

		public void Clicked(string id)
		{
			// HashSet.Remove returns true only if the id was selected, so one call is both the
			// test and the removal; an id missing from IdToSlot throws on the lookup.
			if (ToSend.Remove(id))
			{
				IdToSlot[id].Unselect();
			}
			else
			{
				ToSend.Add(id);
				IdToSlot[id].Select();
			}
		}

		private void Update()
		{
			ToSend.Clear();
			// Old slots go back to the pool before new ones are made, so a rebuilt list holds only
			// current friends.
			DestroySlots();
			CreateSlots();
			// Shows the select-all checker as on, matching the all-selected state AddSlot leaves.
			getChild("MainWindow/Check/Checker").gameObject.SetActive(true);
		}

		private void CreateSlots()
		{
			var friends = Services.FriendService.GetRequestableFriends();

			// A null list leaves no slots and an empty ToSend, so Send just closes the popup.
			if (friends == null)
			{
				return;
			}

			foreach (var friend in friends)
			{
				AddSlot(friend);
			}
		}

		private void AddSlot(Model.Friend.Friend friend)
		{
			var slot = new RequestSlot(Services, friend, this);
			slot.Go.transform.SetParent(Container, false);
			// Dictionary.Add throws on a repeated playerId, so friend ids must be unique.
			IdToSlot.Add(friend.playerId, slot);
			ToSend.Add(friend.playerId);
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClicked);
			addOnClickEvent("MainWindow/ButtonsSendAnim/ButtonSend", OnSendClicked);
			addOnClickEvent("MainWindow/Check", OnCheckClicked);

			GetOrCreateFxComponent().SetCallback("RequestAskScreenShowOut", OnShowOut, 0.95f);
		}

		private void OnCloseClicked()
		{
			Services.AnalyticsService.DesignEvent(Controller.Services.AnalyticsService.GaEvent.Requests, Controller.Services.AnalyticsService.GaEvent.AskFriends, "Close");
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			disableButtons();
		}

		private void OnSendClicked()
		{
			// Buttons stay disabled until a non-closing result or the timeout turns them back on,
			// or the popup closes.
			disableButtons();
			if (ToSend.Count > 0)
			{
				Services.RequestService.OnAskForRequestsSent += OnAskForComplete;
				// The list passed is a copy of ToSend; ToSend itself is still read for the counts
				// in OnAskForComplete.
				Services.RequestService.SendAskFor(
					Services.TranslationService.Translate("RequestHeartAsk_Message", new Dictionary<string, object> { { "username", Services.PlayerService.Player.name } }),
					Services.TranslationService.Translate("RequestHeartAsk_Title"),
					new List<string>(ToSend));

				// If no result arrives within 5 seconds, OnRequestsTimeout re-enables the buttons
				// and stops listening, so a later result is not handled.
				tween = Services.TweenService.Delay(5f, OnRequestsTimeout);
			}
			else
			{
				go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			}
		}

		private void OnAskForComplete(RequestResult result)
		{
			RemoveTween();
			Services.RequestService.OnAskForRequestsSent -= OnAskForComplete;

			// Only Error is remembered; Success and any other result leave quitState at DEFAULT.
			quitState = result == RequestResult.Error ? RequestAskPopupQuitState.ERROR : RequestAskPopupQuitState.DEFAULT;

			if (result == RequestResult.Success)
			{
				Services.AnalyticsService.DesignEvent(Controller.Services.AnalyticsService.GaEvent.Requests, Controller.Services.AnalyticsService.GaEvent.AskFriends, "Send", ToSend.Count);
				Services.DataStoreService.ActionHelper.Lives("asked", ToSend.Count);
				Services.AnalyticsService.Helper.FBRequestFriendsForLives(ToSend.Count, "request_ask");
			}

			// Any result other than Error or Success keeps the popup open with buttons back on, so
			// the player can send again.
			if (result == RequestResult.Error || result == RequestResult.Success)
			{
				go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			}
			else
			{
				enableButtons();
			}
		}

		private void OnCheckClicked()
		{
			// Toggles the checker. With it on, a click unselects every slot and empties ToSend,
			// and a second click selects all slots and adds every id back; single slot clicks
			// never move the checker.
			bool select = !getChild("MainWindow/Check/Checker").gameObject.activeSelf;
			getChild("MainWindow/Check/Checker").gameObject.SetActive(select);
			ToSend.Clear();
			foreach (var kv in IdToSlot)
			{
				if (!select)
				{
					kv.Value.Unselect();
				}
				else
				{
					kv.Value.Select();
					ToSend.Add(kv.Key);
				}
			}
		}

		private void OnShowOut(GameObject obj)
		{
			Services.EventService.PopupChanged(PopupType.NONE);
			this.Services.ViewService.CarView.HideBlend();
			this.Services.PopupService.Hide(this);

			if (quitState == RequestAskPopupQuitState.ERROR)
			{
				// After an error, input stays off and OnClose is not called here.
				// ShowRequestAskPopup is passed as the connect popup's callback and reopens this
				// flow with the same OnClose.
				Services.PopupService.ShowConnect(ConnectPopupState.DEFAULT, ShowRequestAskPopup);
			}
			else
			{
				this.Services.InputService.Activate();
			}

			// OnClose runs only on a DEFAULT close, which includes a plain close and a send with
			// nothing selected.
			if (quitState == RequestAskPopupQuitState.DEFAULT && OnClose != null)
			{
				OnClose.Invoke();
			}
		}

		private void ShowRequestAskPopup()
		{
			Services.PopupService.ShowRequestAsk(OnClose);
		}

		private void SetTexts()
		{
			((TMP_Text)getTextField("MainWindow/Ribbon/Level")).text = Services.TranslationService.Translate("RequestAskPopup_Title");
			((TMP_Text)getTextField("MainWindow/Check/Text")).text = Services.TranslationService.Translate("RequestAskPopup_SelectAll");
			((TMP_Text)getTextField("MainWindow/ButtonsSendAnim/ButtonSend/Text")).text = Services.TranslationService.Translate("RequestAskPopup_ButtonOk");
		}

		private void DestroySlots()
		{
			foreach (var kv in IdToSlot)
			{
				kv.Value.Destroy();
			}

			IdToSlot.Clear();
		}

		private FxComponent GetOrCreateFxComponent()
		{
			var fx = go.GetComponent<FxComponent>();
			if (fx == null)
			{
				fx = go.AddComponent<FxComponent>();
			}
			return fx;
		}

		private void RemoveTween()
		{
			Services.TweenService.Remove(tween);
			tween = null;
		}

		private void OnRequestsTimeout(ITween tw)
		{
			tween = null;
			enableButtons();
			Services.RequestService.OnAskForRequestsSent -= OnAskForComplete;
		}

		private enum RequestAskPopupQuitState
		{
			DEFAULT,
			ERROR
		}
	}
}
