/*
 * Shows a reward popup for a finished episode. The constructor creates the prefab and wires the OK
 * button and the show-out callback. Build fills in the episode name and coin reward, then blocks
 * game input behind a blend. OK starts the show-out animation, and when its callback fires
 * OnShowOut undoes what Build set up and then calls the caller's onClose.
 */
using System;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using Welnevan.Model.Game;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
	public class EpisodeRewardPopup : BaseGui, IBaseCarPopup
	{
		public new GameObject GO => go;
		public const string GUI = "MapUnlockReward";

		private readonly Controller.Services.ICarServices Services;
		private Action onClose;

		public EpisodeRewardPopup(Controller.Services.ICarServices services) : base(services.AudioService)
		{
			this.Services = services;

			go = services.PrefabFactoryService.Create(GUI);
			AddListeners();
		}

		public void Back()
		{
			// Back goes through the OK button's click, so the back action closes the popup the
			// same way OK does.
			InvokeClick("MainWindow/ButtonOkAnim/ButtonOk");
		}

		public EpisodeRewardPopup Build(Episode episode, Action onClose)
		{
			this.onClose = onClose;
			this.Services.InputService.Deactivate();
			Services.EventService.PopupChanged(PopupType.REWARD);
			this.Services.ViewService.CarView.ShowBlend(0.8f, 0, 0, 0);

			SetupView(episode);
			enableButtons();
			return this;
		}

		public override void Destroy() { }

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonOkAnim/ButtonOk", Hide);
			// Reuses an FxComponent already on the prefab and adds one only when none is found.
			var functionsComponent = go.GetComponent<FxComponent>() ?? go.AddComponent<FxComponent>();
			functionsComponent.SetCallback("UniversalPopupShowOut", OnShowOut, 0.95f);
		}

		private void SetupView(Episode episode)
		{
			((TMP_Text)getTextField("MainWindow/EpizodName")).text = Services.TranslationService.Translate(episode.name);
			((TMP_Text)getTextField("MainWindow/Description")).text = Services.TranslationService.Translate("EpisodeChest_Finished");
			((TMP_Text)getTextField("MainWindow/ButtonOkAnim/ButtonOk/Text")).text = Services.TranslationService.Translate("EpisodeChest_ButtonClaim");
			((TMP_Text)getTextField("MainWindow/IconBonusA/Counter")).text = "x" + episode.coinReward;
			// The icon is always the coin sprite, matching the counter set above, e.g. coinReward
			// 50 shows x50.
			getPlaceholder("MainWindow/IconBonusA").sprite = Services.SpriteFactoryService.GetRewardIcon(RewardType.COIN);
		}

		private void Hide()
		{
			// Only starts the animation; the popup stays up until OnShowOut runs, and Build
			// re-enables the buttons.
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			disableButtons();
		}

		private void OnShowOut(GameObject go)
		{
			Services.EventService.PopupChanged(PopupType.NONE);
			this.Services.ViewService.CarView.HideBlend();
			this.Services.InputService.Activate();
			this.Services.PopupService.Hide(this);

			// onClose may be null, in which case closing ends once the popup is hidden.
			if (onClose != null)
			{
				onClose();
			}
		}
	}
}
