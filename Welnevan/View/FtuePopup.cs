/*
 * Base for the tutorial popups that share one builder chain. A subclass picks the prefab, calls
 * SetupButton and/or SetupDescription, and ends with Finish, which stores the close callback and
 * enables buttons. Both a button click and Back play the show-out animation; its callback hides
 * the popup and calls the close callback. Pooled text objects fetched during setup go back to the
 * pool in Destroy.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using System;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
	public abstract class FtuePopup : BaseGui, IUnhideablePopup
	{
		private readonly ICarServices Services;
		private GameObject descriptionTextGo;
		private GameObject playTextGo;

		private Action OnClose;

		public GameObject GO { get { return go; } }

		protected FtuePopup(ICarServices services, string gui) : base(services.AudioService)
		{
			Services = services;

			go = Services.PrefabFactoryService.CreateDynamic(gui);
			// This uses GetComponent rather than AddComponent, so the prefab must already carry an
			// FxComponent.
			go.GetComponent<FxComponent>().SetCallback("Tutorial_ShowOut", OnShowOut, 0.99f);
		}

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

		public void Back()
		{
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		public FtuePopup SetupDescription(string lockitDescription)
		{
			descriptionTextGo = Services.PoolService.GetObject("ColorDescriptionText");
			descriptionTextGo.transform.SetParent(getChild("Description"), false);
			((TMP_Text)descriptionTextGo.GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate(lockitDescription);
			return this;
		}

		/// <summary>
		/// The click listener is added only here, so a popup built without SetupButton has nothing
		/// to click and relies on Back.
		/// </summary>
		public FtuePopup SetupButton(string lockitButton)
		{
			addOnClickEvent("ButtonPlayAnim/ButtonPlay", OnButtonClick);

			playTextGo = Services.PoolService.GetObject("PlayText");
			playTextGo.transform.SetParent(getChild("ButtonPlayAnim/ButtonPlay/Text"), false);
			((TMP_Text)playTextGo.GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate(lockitButton);
			return this;
		}

		public FtuePopup Finish(System.Action onClose)
		{
			OnClose = onClose;
			enableButtons();
			return this;
		}

		private void OnButtonClick()
		{
			disableButtons();
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void OnShowOut(GameObject obj)
		{
			Services.PopupService.Hide(this);
			OnClose();
		}
	}
}
