/*
 * Shows a tutorial popup with one translated description and a play button. Build sets the texts,
 * enables the button and subscribes to player missclick events; each one logs a missclick tutorial
 * step while the popup is open. Clicking play unsubscribes, disables the button and starts the
 * show-out animation. Its callback calls the close callback before hiding the popup.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Model;
using System;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
	public class MechanicTutorialPopup : BaseGui, IBaseCarPopup
	{
		public static string GUI = "TutorialPopup";

		protected readonly ICarServices Services;

		public GameObject GO { get { return go; } }

		protected Action OnClose;

		public MechanicTutorialPopup(ICarServices services) : base(services.AudioService)
		{
			Services = services;

			go = services.PrefabFactoryService.Create(GUI);

			AddListeners();
		}

		public MechanicTutorialPopup Build(string lockit, Action onClose)
		{
			OnClose = onClose;

			SetTexts(lockit);
			enableButtons();
			Services.EventService.AddListener<PlayerMissclickEvent>(OnPlayerMissclick);

			return this;
		}

		public override void Destroy()
		{
		}

		public void Back() { }

		/// <summary>
		/// Overrides must keep the listener removal, or missclicks go on being logged after the
		/// popup closes.
		/// </summary>
		protected virtual void OnPlayClicked()
		{
			disableButtons();
			Services.EventService.RemoveListener<PlayerMissclickEvent>(OnPlayerMissclick);

			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonPlayAnim/ButtonPlay", OnPlayClicked);
			go.AddComponent<FxComponent>().SetCallback("TutorialPopupShowOut", OnShowOut);
		}

		private void SetTexts(string lockit)
		{
			((TMP_Text)getTextField("MainWindow/Description")).text = Services.TranslationService.Translate(lockit);
			((TMP_Text)getTextField("MainWindow/ButtonPlayAnim/ButtonPlay/Text")).text = Services.TranslationService.Translate("BoostTutorialPopup_ButtonOk");
		}

		private void OnShowOut(GameObject obj)
		{
			if (OnClose != null)
			{
				OnClose();
			}
			Services.PopupService.Hide(this);
		}

		private void OnPlayerMissclick(PlayerMissclickEvent e)
		{
			Services.DataStoreService.GameHelper.Tutorial("missclick");
		}
	}
}
