/*
 * Asks the player whether to quit the app. Build blocks input, reports the QUIT_APP popup and
 * shows a blend, and all three buttons start the same show-out animation. The close and play
 * buttons leave closeState as it is, while the quit button marks it Quit first. When the animation
 * callback reaches OnShowOut, the popup is hidden, input and the blend are restored, and the app
 * is force-quit only if Quit was chosen.
 */
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Welnevan.View
{
	public class QuitAppPopup : BaseGui, IBaseCarPopup
	{
		public new GameObject GO => go;
		public const string GUI = "QuitApp";

		private readonly Controller.Services.ICarServices Services;

		/// <summary>
		/// Starts as Default, the enum's first value; only OnQuitClicked changes it.
		/// </summary>
		private QuitAppPopupCloseState closeState;

		public QuitAppPopup(Controller.Services.ICarServices services) : base(services.AudioService)
		{
			this.Services = services;

			go = this.Services.PrefabFactoryService.Create(GUI);

			AddListeners();
			// The texts take no Build arguments, so they are set once here.
			SetTexts();
		}


		public QuitAppPopup Build()
		{
			this.Services.InputService.Deactivate();
			Services.EventService.PopupChanged(PopupType.QUIT_APP);
			this.Services.ViewService.CarView.ShowBlend(0.4f, 0, 0, 0);
			enableButtons();
			return this;
		}

		public void Back()
		{
			InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
		}

		public override void Destroy() { }

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", OnCloseClicked);
			addOnClickEvent("MainWindow/ButtonPlayAnim/ButtonPlay", OnCloseClicked);
			addOnClickEvent("MainWindow/ButtonQuitAnim/ButtonQuit", OnQuitClicked);
			var functionsComponent = go.AddComponent<FxComponent>();
			functionsComponent.SetCallback("QuitLevelPopupShowOut", OnShowOut, 0.95f);
		}

		private void OnCloseClicked()
		{
			disableButtons();
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void OnQuitClicked()
		{
			// Set before the animation starts, so OnShowOut sees Quit when the callback fires.
			closeState = QuitAppPopupCloseState.Quit;
			disableButtons();
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void SetTexts()
		{
			((TMP_Text)getTextField("MainWindow/Ribbon/Level")).text = Services.TranslationService.Translate("QuitAppPopup_Title");
			((TMP_Text)getTextField("MainWindow/Goal/Description")).text = Services.TranslationService.Translate("QuitAppPopup_Description");
			((TMP_Text)getTextField("MainWindow/ButtonPlayAnim/ButtonPlay/Text")).text = Services.TranslationService.Translate("QuitAppPopup_ButtonPlay");
			((TMP_Text)getTextField("MainWindow/ButtonQuitAnim/ButtonQuit/Text")).text = Services.TranslationService.Translate("QuitAppPopup_ButtonQuit");
		}

		private void OnShowOut(GameObject go)
		{
			Services.PopupService.Hide(this);
			Services.EventService.PopupChanged(PopupType.NONE);
			this.Services.ViewService.CarView.HideBlend();
			this.Services.InputService.Activate();

			if (closeState == QuitAppPopupCloseState.Quit)
			{
				// Runs after the popup is hidden and input and the blend are restored.
				Services.AppStateService.ForceQuit();
			}
		}

		private enum QuitAppPopupCloseState
		{
			Default,
			Quit,
		}
	}
}
