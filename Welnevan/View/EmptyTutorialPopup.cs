/*
 * Shows a tutorial bubble from a dynamic prefab that the caller positions and can mirror. The
 * constructor wires the retry button and the show-out callback. Build sets the position, fetches
 * two pooled text objects for the description and button label, applies the flip and enables
 * buttons. A click disables the button and starts the show-out animation; its callback hides the
 * popup and then invokes the close callback. Destroy hands the pooled texts back to the pool.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using System;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
	public class EmptyTutorialPopup : BaseGui, IBaseCarPopup
	{
		public const string GUI = "tutorial/TutorialEmpty/TutorialColorPopup.prefab";

		private readonly ICarServices Services;

		public GameObject GO { get { return go; } }

		private Action OnClose;
		private GameObject descriptionTextGo;
		private GameObject playTextGo;

		public EmptyTutorialPopup(ICarServices services) : base(services.AudioService)
		{
			Services = services;

			go = Services.PrefabFactoryService.CreateDynamic(GUI);

			AddListeners();
		}

		public EmptyTutorialPopup Build(string lockitButton, string lockitDescription, bool shouldFlip, Point offset, Action onClose)
		{
			OnClose = onClose;

			// The offset is copied directly into anchoredPosition, so a Point of (120, -40)
			// becomes (120, -40) relative to the prefab's anchors.
			go.GetComponent<RectTransform>().anchoredPosition = new Vector2(offset.x, offset.y);

			SetText(lockitButton, lockitDescription);
			SetFlip(shouldFlip);
			enableButtons();

			return this;
		}

		private void OnButtonClick()
		{
			disableButtons();

			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		public override void Destroy()
		{
			// The null checks let Destroy run even when Build never fetched the pooled texts.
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
		/// Back is ignored, so the popup closes only through its button.
		/// </summary>
		public void Back()
		{
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonRetryAnim/ButtonRetry", OnButtonClick);
			go.AddComponent<FxComponent>().SetCallback("TutorialColorScreenShowOut", OnShowOut);
		}

		private void OnShowOut(GameObject obj)
		{
			Services.PopupService.Hide(this);
			OnClose();
		}

		private void SetText(string lockitButton, string lockitDescription)
		{
			descriptionTextGo = Services.PoolService.GetObject("EmptyColorDescriptionText");
			descriptionTextGo.transform.SetParent(getChild("MainWindow/Description"), false);
			((TMP_Text)descriptionTextGo.GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate(lockitDescription);

			playTextGo = Services.PoolService.GetObject("PlayText");
			playTextGo.transform.SetParent(getChild("MainWindow/ButtonRetryAnim/ButtonRetry/Text"), false);
			((TMP_Text)playTextGo.GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate(lockitButton);
		}

		private void SetFlip(bool shouldFlip)
		{
			go.GetComponent<RectTransform>().localScale = new Vector3(shouldFlip ? -1 : 1, 1, 1);
			// Mirroring the whole popup also mirrors its text. Giving Description its own -1 scale
			// cancels that, since -1 × -1 leaves the description with a net scale of 1.
			getChild("MainWindow/Description").localScale = new Vector3(shouldFlip ? -1 : 1, 1, 1);
		}
	}
}
