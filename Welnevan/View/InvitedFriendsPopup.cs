/*
 * Rewards the player for friends who accepted invites, paying rewardPerInvite coins for each
 * Branch credit. Build snapshots the credit count. Both the green and the close buttons redeem
 * those credits. The redeem result is stored in complete and starts the show-out animation. Once
 * that finishes, a failed redeem opens the connect popup, and a successful one adds the coins
 * through the reward service and shows the reward popup.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.TranslationServices;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using TMPro;
using UnityEngine;

namespace Welnevan.View 
{
	public class InvitedFriendsPopup : BaseGui, IBaseCarPopup
	{
		public const string Gui = "FacebookInvite2";
		private readonly ICarServices Services;
		private bool complete;
		/// <summary>
		/// Credit count captured in Build. The texts, the redeem request and the reward amount all
		/// use this snapshot.
		/// </summary>
		private int Credits;

		public GameObject GO { get { return go; } }

		public InvitedFriendsPopup (ICarServices services) : base(services.AudioService)
		{
			Services = services;
			go = services.PrefabFactoryService.Create (Gui);
			
			AddListeners();
		}
		
		public void Back()
		{
			InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
		}

		public InvitedFriendsPopup Build()
		{
			complete = false;
			Credits = Services.BranchService.Credits;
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
			// The close button shares the green button's handler, so closing also redeems.
			addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnClick);
			go.GetComponent<FxComponent>().SetCallback("FacebookInvite2ShowOut", OnShowOut, 0.99f);
		}

		private void SetTexts()
		{
			getTextField("MainWindow/Description").text = Services.TranslationService.Translate("InvitedPopup_Desc1");
			getTextField("MainWindow/Description2").text = Services.TranslationService.Translate("InvitedPopup_Desc2");
			// More than one credit picks the InvitedPopup_Desc3 key; a count of 0 or 1 uses
			// InvitedPopup_Desc4.
			getTextField("MainWindow/Description3/Text").text = Services.TranslationService.Translate(Credits>1?"InvitedPopup_Desc3":"InvitedPopup_Desc4", new Dictionary<string, object>{ {"friendCount", Credits}, {"moneyCount", GetQuantity()} });
			getTextField("MainWindow/ButtonGreenAnim/ButtonGreen/Text").text = Services.TranslationService.Translate("InvitedPopup_Btn");
			getTextField ("MainWindow/ButtonGreenAnim/ButtonGreen/Price").text = GetQuantity ().ToString ();
		}

		private void OnClick()
		{
		    disableButtons();
            Services.CarView.Throbber.Show();
			// The throbber stays up until OnComplete, which hides it whatever the result.
			Services.BranchService.Redeem(Credits, OnComplete);
		}

		private void OnComplete(bool value)
		{
            Services.CarView.Throbber.Hide();
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			complete = value;
		}

		private void OnShowOut (GameObject obj)
		{
			Services.PopupService.Hide (this);
			Services.EventService.PopupChanged (PopupType.NONE);
			Services.ViewService.CarView.HideBlend ();
			Services.InputService.Activate ();
			// complete is reset to false by Build and set only by the redeem result.
			if (!complete)
			{
				Services.PopupService.ShowConnect(ConnectPopupState.DEFAULT, null);
				return;
			}

		    var reward = CreateReward();
			Services.RewardService.AddItem(reward.Type, reward.quantity, GaItemType.Invite, Credits.ToD4String());
			Services.PopupService.ShowReward(new List<NamedReward> { reward }, null);
		}

	    private NamedReward CreateReward()
	    {
	        return new NamedReward { name = "InviteReward", quantity = GetQuantity(), type = RewardType.COIN.ToString() };
	    }

	    private int GetQuantity()
	    {
	        // Example: 3 credits with a rewardPerInvite of 50 give 150 coins.
	        return Credits * Services.SettingsService.GetBranchObject().rewardPerInvite;
	    }
	}
}
