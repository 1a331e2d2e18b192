/*
 * Shows a numbered tutorial screen loaded asynchronously from an asset bundle, together with a
 * ribbon panel that shows the moves left. Build derives the screen number from the asset path,
 * logs the step and requests the asset. Nothing else happens until OnLoaded receives the instance,
 * parents it to the popup canvas, wires the play button and show-out callback, fills pooled texts,
 * sets up the ribbon and enables buttons. Clicking play logs completion to several services and
 * starts the show-out animation. Its callback calls the close callback and then hides the popup.
 * Destroy returns the ribbon and texts to the pool.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Model;
using Welnevan.Model.Tutorial;
using Welnevan.View.Game.RibbonAnimator;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using LayerService = Welnevan.Controller.Services.LayerService;

namespace Welnevan.View
{
	public class TutorialPopup : BaseGui, IBaseCarPopup
	{
		private readonly ICarServices Services;
		private TutorialPopupData Data;
		/// <summary>
		/// Screen number parsed from the asset path; it chooses the show-out callback name and
		/// decides whether the haze is shown.
		/// </summary>
		private int Index;
		private Action OnClosed;

		private TutorialRibbonBehaviour TutorialRibbonBehaviour;
		private GameObject ribbonGo;
		private GameObject descriptionTextGo;
		private GameObject playTextGo;
		private IRibbonAnimator ribbonAnimator;

		public GameObject GO { get { return go; } }

		public TutorialPopup(ICarServices services) : base(services.AudioService)
		{
			Services = services;
		}

		public TutorialPopup Build(TutorialPopupData data, Action onClosed)
		{
			Data = data;
			// Strips the fixed prefix and the extension, so "tutorial/TutorialScreen2.prefab"
			// becomes "2" and Index becomes 2. Any other path shape leaves non-digits, and
			// Convert.ToInt16 throws.
			Index = Convert.ToInt16(Data.asset.Replace("tutorial/TutorialScreen", "").Replace(".prefab", ""));
			OnClosed = onClosed;
			Services.DataStoreService.GameHelper.Tutorial(data.name);

			Services.AssetBundleService.CreateAsyncCrud(string.Format("assets/gfx/crud/{0}", Data.asset), OnLoaded);
			return this;
		}

		public void Back()
		{
		}

		public override void Destroy()
		{
			if (ribbonGo != null)
			{
				// The ribbon is moved back to the game canvas layer before pooling, undoing
				// ShowRibbonPanel so the next user gets it on its usual layer.
				Services.LayerService.SetLayer(ribbonGo.GetComponent<Canvas>(), LayerService.LayerType.GameCanvas);
				Services.PoolService.SetObject(ribbonGo);
			}
			if (descriptionTextGo != null)
			{
				Services.PoolService.SetObject(descriptionTextGo);
			}
			if (playTextGo != null)
			{
				Services.PoolService.SetObject(playTextGo);
			}

			TutorialRibbonBehaviour.Clear();
			base.Destroy();
		}

		private void OnLoaded(GameObject obj)
		{
			// go is assigned only here, so members that use it cannot work until the asset has
			// loaded.
			go = obj;
			go.transform.SetParent(Services.LayerService.GetPopupCanvas(), false);
			TutorialRibbonBehaviour = go.GetComponent<TutorialRibbonBehaviour>();
			go.GetComponent<TutorialSoundBehaviour>().Init(Services.AudioService);

			AddListeners();
			SetTexts();
			ShowRibbonPanel();
			ShowArrowIfShould();
			enableButtons();

			go.transform.SetAsLastSibling();
			Services.AnalyticsService.Helper.ShowTargetTutorial(Services.GameService.Board);
		}

		private void AddListeners()
		{
			addOnClickEvent("MainWindow/ButtonPlayAnim/ButtonPlay", OnPlayClicked);
			// The callback name is built from the screen number; for example, Index 2 listens for
			// Tutorial2ScreenShowOut.
			go.AddComponent<FxComponent>().SetCallback("Tutorial"+Index+"ScreenShowOut", OnShowOut);
		}

		private void SetTexts()
		{
			descriptionTextGo = Services.PoolService.GetObject("DescriptionText");
			descriptionTextGo.transform.SetParent(getChild("MainWindow/Description"), false);
			((TMP_Text)descriptionTextGo.GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate(Data.description);

			playTextGo = Services.PoolService.GetObject("PlayText");
			playTextGo.transform.SetParent(getChild("MainWindow/ButtonPlayAnim/ButtonPlay/Text"), false);
			((TMP_Text)playTextGo.GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate("TutorialPopup_Button");
		}

		private void ShowRibbonPanel()
		{
			ribbonGo = Services.PoolService.GetObject("RibbonPanel");
			ribbonGo.transform.SetParent(Services.LayerService.GetGameCanvas(), false);
			Services.LayerService.SetLayer(ribbonGo.GetComponent<Canvas>(), LayerService.LayerType.TutorialCanvas);
			ribbonGo.transform.SetAsLastSibling();
			((TMP_Text)ribbonGo.transform.Find("MovesDescription").GetComponent<TextMeshProUGUI>()).text = Services.TranslationService.Translate("GameTopPanel_MovesLeft");

			ribbonAnimator = GetOrCreateRibbonAnimator();
			ribbonAnimator.Init(Services.SpriteFactoryService);
			TutorialRibbonBehaviour.Init(ribbonAnimator, Services.GameService.View, ribbonGo.transform.Find("MovesLeftText/MovesLeftText_Child").GetComponent<TextMeshProUGUI>());
		}

		private void ShowArrowIfShould()
		{
			if (Index == 2)
			{
				Services.GameService.View.GuiView.ShowHaze();
			}
		}

		private void OnPlayClicked()
		{
			disableButtons();
			Services.DataStoreService.GameHelper.Tutorial("play");
			Services.FunnelService.FtueFunnel.TutorialPopupClose();
			Services.FacebookService.LogAppEvent("fb_mobile_tutorial_completion",
				Services.PlayService.Position,
				new Dictionary<string, object>()
				{
					{"tutorial_popup", TutorialType.DEFAULT.ToString()}
				});

			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
		}

		private void OnShowOut(GameObject obj)
		{
			OnClosed();
			Services.PopupService.Hide(this);
		}

		private IRibbonAnimator GetOrCreateRibbonAnimator()
		{
			// A pooled ribbon may already carry a RibbonAnimator from an earlier use, so the
			// existing one is reused instead of adding a second.
			var component = ribbonGo.GetComponent<RibbonAnimator>();
			if (component == null)
			{
				component = ribbonGo.AddComponent<RibbonAnimator>();
			}
			return component;
		}
	}
}
