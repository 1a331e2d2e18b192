/*
 * Shows the popup that introduces the boost bar. The static title and description are set once in
 * the constructor. Build announces the UNLOCK popup, dims the car view and plays a sound. Either
 * button disables the buttons, starts the show-out animation and fully unlocks the garage at click
 * time, before the animation ends. The show-out callback then resets popup state and blend, hides
 * the popup and calls the optional close callback.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using System;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
	public class GarageTutorialPopup : BaseGui, IBaseCarPopup
	{
		public const string GUI = "BoosterTutorialScreen";

		private readonly ICarServices Services;
		private Action OnClose;

		public GameObject GO { get { return go; } }

		public GarageTutorialPopup(ICarServices services) : base(services.AudioService)
		{
			Services = services;

			go = Services.PrefabFactoryService.Create(GUI);

			AddListeners();
			SetText();
		}

		public GarageTutorialPopup Build(Action onClose)
		{
			OnClose = onClose;

			Services.EventService.PopupChanged(PopupType.UNLOCK);
			Services.ViewService.CarView.ShowBlend(0.4f);
			Services.AudioService.Play("banner_boost");

			enableButtons();

			return this;
		}

		public override void Destroy()
		{

		}

		public void Back()
		{
			// Back goes through the OK button, so it follows the same path, including the garage
			// unlock.
			InvokeClick("MainWindow/ButtonsOkAnim/ButtonOk");
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", OnButtonClick);
			addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk", OnButtonClick);
			go.AddComponent<FxComponent>().SetCallback("BoosterScreenShowOut", OnShowOut);
		}

		private void SetText()
		{
			((TMP_Text)getTextField("MainWindow/Ribbon/Title")).text = Services.TranslationService.Translate("BoostBarUnlockPopup_Title");
			((TMP_Text)getTextField("MainWindow/SlotsBG/Description")).text = Services.TranslationService.Translate("BoostBarUnlockPopup_Description");
		}

		private void OnButtonClick()
		{
			disableButtons();
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			Services.UnlockService.Garage.Unlock(UnlockState.Full);
		}

		private void OnShowOut(GameObject obj)
		{
			Services.EventService.PopupChanged(PopupType.NONE);
			Services.ViewService.CarView.HideBlend();
			Services.PopupService.Hide(this);
			if (OnClose != null)
			{
				OnClose();
			}
		}
	}
}
