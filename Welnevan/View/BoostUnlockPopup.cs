/*
 * Shows the one-time popup that announces a newly unlocked boost. The constructor creates the
 * prefab, translates the OK label, and wires both buttons and the show-out animation callback.
 * Build then stores the boost type, announces the BOOST popup, dims the car view, deactivates
 * input, plays a sound, reports the unlock to analytics, and fills in the title, description and
 * icon. A click starts the show-out animation; its callback restores popup state, blend and input,
 * hides the popup and calls the optional close callback. The boost is marked unlocked in game
 * state only when Destroy runs.
 */
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.EventService;
using Welnevan.Model;
using System;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
	public class BoostUnlockPopup : BaseGui, IBaseCarPopup
	{
		public static string GUI = "BoosterUnlockScreen";

		private readonly ICarServices Services;

		public GameObject GO { get { return go; } }

		/// <summary>
		/// Set by Build and read by SetData, GetTitle, GetDescription and Destroy, so Build must
		/// run before any of them.
		/// </summary>
		private BoostType BoostType;
		private Action OnClose;

		public BoostUnlockPopup(ICarServices services) : base(services.AudioService)
		{
			Services = services;

			go = services.PrefabFactoryService.Create(GUI);

			((TMP_Text)getTextField("MainWindow/ButtonsOkAnim/ButtonOk/Text")).text = Services.TranslationService.Translate("BoostUnlockPopup_ButtonOk");

			AddListeners();
		}

		public BoostUnlockPopup Build(BoostType type, Action onClose)
		{
			OnClose = onClose;

			Services.EventService.PopupChanged(PopupType.BOOST);
			Services.ViewService.CarView.ShowBlend(0.4f);
			// Input stays off until OnShowOut calls Activate, so the popup must reach its show-out
			// callback to give input back.
			Services.InputService.Deactivate();
			Services.AudioService.Play("banner_boost");
			Services.AnalyticsService.Helper.FeatureUnlocked(type.ToString().ToLower());

			BoostType = type;

			SetData();
			enableButtons();

			return this;
		}

		public void Back()
		{
			InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
		}

		public override void Destroy()
		{
			Services.GameStateService.GameState.boosts.Unlock(BoostType);
		}

		private void SetData()
		{
			((TMP_Text)getTextField("MainWindow/Ribbon/Title")).text = Services.TranslationService.Translate(GetTitle());
			((TMP_Text)getTextField("MainWindow/DescriptionBox/Description")).text = Services.TranslationService.Translate(GetDescription());
			getPlaceholder("MainWindow/BoosterSlot/Icon").sprite = Services.SpriteFactoryService.GetBoostIcon(BoostType);
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnCloseClicked);
			addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk", OnCloseClicked);

			go.AddComponent<FxComponent>().SetCallback("BoosterUnlockScreenShowOut", OnShowOut);
		}

		private void OnCloseClicked()
		{
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);

			// Disabling the buttons right after the trigger keeps a second click from restarting
			// the show-out while it plays.
			disableButtons();
		}

		private void OnShowOut(GameObject obj)
		{
			Services.EventService.PopupChanged(PopupType.NONE);
			Services.ViewService.CarView.HideBlend();
			Services.InputService.Activate();
			Services.PopupService.Hide(this);
			if (OnClose != null)
			{
				OnClose();
			}
		}

		/// <summary>
		/// POLICE and CLEAN get their own keys, and every other boost type falls through to the
		/// Joker keys; GetDescription follows the same mapping.
		/// </summary>
		private string GetTitle()
		{
			if (BoostType == BoostType.POLICE)
			{
				return "BoostUnlockPopup_PoliceTitle";
			}
			else if (BoostType == BoostType.CLEAN)
			{
				return "BoostUnlockPopup_ClownTitle";
			}
			else
			{
				return "BoostUnlockPopup_JokerTitle";
			}
		}

		private string GetDescription()
		{
			if (BoostType == BoostType.POLICE)
			{
				return "BoostUnlockPopup_PoliceDescription";
			}
			else if (BoostType == BoostType.CLEAN)
			{
				return "BoostUnlockPopup_ClownDescription";
			}
			else
			{
				return "BoostUnlockPopup_JokerDescription";
			}
		}
	}
}
