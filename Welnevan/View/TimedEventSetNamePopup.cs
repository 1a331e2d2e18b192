/*
 * Popup that asks the player for a name. Build blocks input, dims the car view, fills the
 * translated texts and pre-fills the field with a random name; UpdateAnimator focuses the field.
 * OK saves the field's text through NameService.SetName and starts the exit animation. OnShowOut
 * then hides the popup, restores input and view, and calls onClose. Back is empty, so the only way
 * out is the OK button.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Welnevan.View
{
	public class TimedEventSetNamePopup : BaseGui, IBaseCarPopup
	{
		public const string GUI = "StarEventRewardsPopup2";

		public GameObject GO { get { return go; } }

		private readonly ICarServices Services;
		private System.Action onClose;


		public TimedEventSetNamePopup(ICarServices services) : base(services.AudioService)
		{
			this.Services = services;
			this.go = services.PrefabFactoryService.Create(GUI);

			this.AddListeners();
		}

		public void Back()
		{

		}

		public TimedEventSetNamePopup Build(System.Action onClose)
		{
			this.onClose = onClose;

			this.Services.InputService.Deactivate();
			this.Services.EventService.PopupChanged(PopupType.SET_NAME);
			this.Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

			SetTexts();

			this.enableButtons();
			return this;
		}

		public override void UpdateAnimator()
		{
			base.UpdateAnimator();

			// Focuses the input field whenever the animator is updated, so the keyboard can open
			// without a tap.
			getChild("MainWindow/InputField").GetComponent<TMP_InputField>().ActivateInputField();
		}

		public override void Destroy()
		{
		}

		private void AddListeners()
		{
			this.addOnClickEvent("MainWindow/ButtonsOkAnim/ButtonOk", this.OnOkClick);
			// Uses the FxComponent already on the prefab rather than adding one.
			this.go.GetComponent<FxComponent>().SetCallback("StarEventWindowShowOut", this.OnShowOut, 0.99f);
		}

		private void SetTexts()
		{
			this.getTextField("MainWindow/Ribbon/Title").text = Services.TranslationService.Translate("SetName_Title");
			this.getTextField("MainWindow/Decription").text = Services.TranslationService.Translate("SetName_Description");
			this.getTextField("MainWindow/Decription2").text = Services.TranslationService.Translate("SetName_EnterName");
			this.getTextField("MainWindow/InputField/TextArea/Placeholder").text = Services.TranslationService.Translate("SetName_PlaceholderName");
			// Overwrites any earlier entry with a fresh random name on every Build.
			getChild("MainWindow/InputField").GetComponent<TMP_InputField>().text = Services.NameService.GetRandomName();
			this.getTextField("MainWindow/ButtonsOkAnim/ButtonOk/Text").text = Services.TranslationService.Translate("SetName_Button");
		}

		private void OnOkClick()
		{
			this.disableButtons();
			// Buttons are disabled first so a second tap cannot save again; the text is stored as
			// typed, with no checks here.
			this.Services.NameService.SetName(getChild("MainWindow/InputField").GetComponent<TMP_InputField>().text);
			this.go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void OnShowOut(GameObject obj)
		{
			this.Services.PopupService.Hide(this);
			this.Services.EventService.PopupChanged(PopupType.NONE);
			this.Services.ViewService.CarView.HideBlend();
			this.Services.InputService.Activate();

			// onClose is optional and runs only after the popup is hidden and input is restored.
			if(onClose != null)
				onClose();
		}
	}
}
