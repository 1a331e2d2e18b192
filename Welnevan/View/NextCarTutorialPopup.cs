/*
 * Shows a buttonless tutorial hint that goes away on the player's next input. Build positions the
 * popup, subscribes to player input, fills a pooled description text, applies the mirror flip and
 * logs the nextCar tutorial step. The first input event starts the show-out animation, whose
 * callback hides the popup. Destroy returns the pooled text.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using TMPro;
using UnityEngine;

namespace Welnevan.View
{
	public class NextCarTutorialPopup : BaseGui, IBaseCarPopup
	{
		public const string GUI = "tutorial/TutorialColorPopup_6901.prefab";

		private readonly ICarServices Services;

		public GameObject GO { get { return go; } }
		private GameObject descriptionTextGo;

		public NextCarTutorialPopup(ICarServices services) : base(services.AudioService)
		{
			Services = services;

			go = Services.PrefabFactoryService.CreateDynamic(GUI);

			AddListeners();
		}

		public NextCarTutorialPopup Build(string lockit, bool shouldFlip, Point offset)
		{
			go.GetComponent<RectTransform>().anchoredPosition = new Vector2(offset.x, offset.y);
			Services.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);

			SetText(lockit);
			SetFlip(shouldFlip);
			Services.DataStoreService.GameHelper.Tutorial("nextCar");

			return this;
		}

		public override void Destroy()
		{
			if (descriptionTextGo != null)
			{
				Services.PoolService.SetObject(descriptionTextGo);
			}
		}

		public void Back()
		{
		}

		private void AddListeners()
		{
			go.AddComponent<FxComponent>().SetCallback("TutorialColorScreenShowOut", OnShowOut);
		}

		private void OnPlayerInput(PlayerInputEvent e)
		{
			// Removing the listener first means only the first input triggers the show-out, even
			// if more inputs arrive during the animation.
			Services.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);

			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void OnShowOut(GameObject obj)
		{
			Services.PopupService.Hide(this);
		}

		private void SetText(string lockit)
		{
			descriptionTextGo = Services.PoolService.GetObject("ColorDescriptionText");
			descriptionTextGo.transform.SetParent(getChild("MainWindow/Description"), false);
			((TMP_Text)descriptionTextGo.GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate(lockit);
		}

		private void SetFlip(bool shouldFlip)
		{
			go.transform.localScale = new Vector3(shouldFlip ? -1 : 1, 1, 1);
			// The description gets its own -1 scale so that, under a mirrored parent, its net
			// scale is back to 1 and its text reads normally.
			getChild("MainWindow/Description").localScale = new Vector3(shouldFlip ? -1 : 1, 1, 1);
		}
	}
}
