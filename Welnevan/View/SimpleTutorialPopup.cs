/*
 * Shows a tutorial popup from the daily-spin prefab with a translated description and one button.
 * The constructor wires the button and the show-out callback. Build stores the close callback,
 * fetches pooled texts for the description and button label, and enables buttons. A click disables
 * the button and starts the show-out animation; its callback hides the popup and then calls the
 * close callback. Destroy returns the pooled texts.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using System;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
	public class SimpleTutorialPopup : BaseGui, IBaseCarPopup
	{
		public const string GUI = "tutorial/TutorialDailySpin/TutorialDailySpin.prefab";

		private readonly ICarServices Services;

		public GameObject GO { get { return go; } }

		private GameObject descriptionTextGo;
		private GameObject playTextGo;
		private Action OnClose;

		public SimpleTutorialPopup(ICarServices services) : base(services.AudioService)
		{
			Services = services;

			go = Services.PrefabFactoryService.CreateDynamic(GUI);
			AddListeners();
		}

		public SimpleTutorialPopup Build(string lockitButton, string lockitDescription, Action onClose)
		{
			OnClose = onClose;

			SetText(lockitButton, lockitDescription);
			enableButtons();

			return this;
		}

		/// <summary>
		/// Each pooled object is returned only if SetText fetched it, so Destroy can run before
		/// Build without touching the pool.
		/// </summary>
		public override void Destroy()
		{
			if (descriptionTextGo != null)
			{
				Services.PoolService.SetObject(descriptionTextGo);
			}

			if (playTextGo != null)
			{
				Services.PoolService.SetObject(playTextGo);
			}
		}

		/// <summary>
		/// Back does nothing, so the button is the only way to close this popup.
		/// </summary>
		public void Back()
		{
		}

		private void OnButtonClick()
		{
			disableButtons();

			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonRetryAnim/ButtonRetry", OnButtonClick);
			go.AddComponent<FxComponent>().SetCallback("TutorialDailySpinShowOut", OnShowOut);
		}

		private void OnShowOut(GameObject obj)
		{
			Services.PopupService.Hide(this);
			OnClose();
		}

		private void SetText(string lockitButton, string lockitDescription)
		{
			descriptionTextGo = Services.PoolService.GetObject("BigDescriptionText");
			descriptionTextGo.transform.SetParent(getChild("MainWindow/Description"), false);
			((TMP_Text)descriptionTextGo.GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate(lockitDescription);

			playTextGo = Services.PoolService.GetObject("EmptyPlayText");
			playTextGo.transform.SetParent(getChild("MainWindow/ButtonRetryAnim/ButtonRetry/Text"), false);
			((TMP_Text)playTextGo.GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate(lockitButton);
		}
	}
}
