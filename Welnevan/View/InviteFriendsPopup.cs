/*
 * Shows the invite-friends steps and lets the player share an invite through the Branch service.
 * Build stores an optional close callback, locks map input and sets the texts. Sharing leaves the
 * window open. Only the close button plays the show-out animation, whose callback restores input
 * and the car view and then calls the stored callback.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using System;
using UnityEngine;

namespace Welnevan.View 
{
	public class InviteFriendsPopup : BaseGui, IBaseCarPopup
	{
		public const string Gui = "FacebookInvite3";
		private readonly ICarServices Services;
		private Action onClose;

		public GameObject GO { get { return go; } }

		public InviteFriendsPopup (ICarServices services) : base(services.AudioService)
		{
			Services = services;
			go = services.PrefabFactoryService.Create (Gui);
			
			AddListeners();
		}
		
		public void Back()
		{
			InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
		}

		public InviteFriendsPopup Build(Action onClose)
		{
		    // Kept until show-out, and replaced on every Build.
		    this.onClose = onClose;
			Services.InputService.Deactivate ();
			Services.EventService.PopupChanged (PopupType.INVITE);
			Services.ViewService.CarView.ShowBlend (0.4f, 0, 0, 0);

			SetTexts();
			enableButtons();
			return this;
		}

		public override void Destroy()
		{
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonGreenAnim/ButtonGreen", OnClick);
			addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClick);
			go.GetComponent<FxComponent>().SetCallback("FacebookInvite3ShowOut", OnShowOut, 0.99f);
		}

		private void SetTexts()
		{
			getTextField("MainWindow/SlotStep1/WindowBG/TextWindow").text = Services.TranslationService.Translate("InvitePopup_Step1");
			getTextField("MainWindow/SlotStep2/WindowBG2/TextWindow2").text = Services.TranslationService.Translate("InvitePopup_Step2");
			getTextField("MainWindow/SlotStep3/WindowBG3/TextWindow3").text = Services.TranslationService.Translate("InvitePopup_Step3");
			getTextField("MainWindow/ButtonGreenAnim/ButtonGreen/Text").text = Services.TranslationService.Translate("InvitePopup_Btn");
		}

		/// <summary>
		/// Logs the click in analytics and in the data store, then shares. The window and its
		/// buttons stay as they are, so the player can share again.
		/// </summary>
		private void OnClick()
		{
			Services.AnalyticsService.Helper.ClickInviteFriendsButton("map");
			Services.DataStoreService.Action (0, "InviteButtonClicked");
			Services.AnalyticsService.DesignEvent("InviteButtonClicked");
			Services.BranchService.Share();
        }

		private void OnCloseClick()
		{
			disableButtons();
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			// Buttons lock before the animation so the close cannot be triggered twice.
			Services.AnalyticsService.Helper.CloseIOBranchWindow();
		}

		private void OnShowOut (GameObject obj)
		{
			Services.PopupService.Hide (this);
			Services.EventService.PopupChanged (PopupType.NONE);
			Services.ViewService.CarView.HideBlend ();
			Services.InputService.Activate ();
		    // The callback is optional; a null onClose is skipped.
		    if (onClose != null)
		        onClose();
		}
	}
}
