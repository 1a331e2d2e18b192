/*
 * Drives the welcome screen. Show wires the Play and Connect buttons and a social-connection
 * listener, fills localized labels and hides Connect when Facebook is already logged in. Play goes
 * straight to map initialization. Connect shows a throbber and starts a Facebook login plus a
 * delay of 5 that treats a slow login as a failure. A successful login runs an update
 * synchronization before map initialization, while failure or timeout restores the buttons and
 * shows a popup. Once the map is ready it is shown, and if the player is on level 1, level 1 is
 * started.
 */
using UnityEngine;
using UnityEngine.UI;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.UpdateService.Components;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.PopupService;
using Welnevan.Model.Player;
using TMPro;
using Welnevan.Game.View.AchievementCenter;
using Welnevan.Controller.Services.AchievementService;
using Welnevan.Game.View.Map;
using Welnevan.Game.View.Chest;
using Welnevan.View.Popup.Forbidden;
using WelnevanCommon.Model.Updateable;
using Welnevan.Controller.Services.MessageService;
using Welnevan.Game.View.Messages;
using Welnevan.Controller.Services.BoosterCenterService;
using Welnevan.Controller.Services.SocialPanelService;
using Welnevan.Controller.Services.ErrorHandlers;
using Welnevan.Game.View.LevelStatusScreen;
using Welnevan.Controller.Services.PromoPanelService;
using Welnevan.Game.View.Promo;
using Welnevan.Controller.Services.LevelPredictionService;
using Welnevan.Controller.Services.SyncConnectionCarService;
using Welnevan.Game.View.AchievementCenter.Components;
using Welnevan.Controller.Services.GiftApplyService;

using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Services.SaveService;
using Welnevan.Controller.Services.ClickerConfigService;
using Welnevan.Game.View.MoneyFly;
using Facebook.MiniJSON;
using Welnevan.Controller.Services.AudioService.Events;
using Welnevan.Controller.Commands.Signals;
using Welnevan.Game.View.Ability;
using Welnevan.Game.View.Reward;
using Welnevan.Game.View.Popup;
using WelnevanCommon.Model;
using Welnevan.Game.View;
using Welnevan.Controller.Commands.Advertising;

namespace Welnevan.View
{
	[ViewVisibleElements("SettingsButton")]
	public class WelcomeView : BaseGui, IWelcomeView
	{
		private readonly ICarServices Services;
		/// <summary>
		/// Holds the pending login timeout so either login outcome can cancel it; it is null when
		/// no timeout is pending.
		/// </summary>
		private ITween tween;
		
		public GameObject GO {
			get {
				return go;
			}
		}
		
		public WelcomeView(ICarServices services) : base(services.AudioService) {
			Services = services;
			// The WelcomePage prefab is created at construction, so go exists before Show is
			// called.
			go = services.PrefabFactoryService.Create("WelcomePage");
		}

		/// <summary>
		/// Back navigation from this screen leads to the quit-app popup.
		/// </summary>
		public CarViewType Back() {
			return CarViewType.QuitAppPopup;
		}

		public override void Destroy() {
			// Removes the listener added in AddListeners; without this the event service would
			// still hold a handler for a destroyed view.
			Services.EventService.RemoveListener<SocialConnectionChangeEvent>(OnSocialConnectionChanged);
			base.Destroy();
			Resources.UnloadUnusedAssets();
		}

		public void Show() {
			AddListeners();
			((TMP_Text)getTextField("Screen/ButtonPlay/Text")).text = Services.TranslationService.Translate("WelcomeScreen_ButtonPlay");
			((TMP_Text)getTextField("Screen/ButtonConnect/Text")).text = Services.TranslationService.Translate("WelcomeScreen_ButtonFb");
			((TMP_Text)getTextField("Screen/ButtonConnect/TextSpam")).text = Services.TranslationService.Translate("WelcomeScreen_ButtonFbInfo");
			Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Ftue, "WelcomeScreen");
			// Connect is offered only while not logged in; OnSocialConnectionChanged keeps this in
			// step afterwards.
			getChild("Screen/ButtonConnect").gameObject.SetActive(!Services.FacebookService.IsLoggedIn);
			Services.DataStoreService.ActionHelper.Loading("welcome");
		}
		
		private void AddListeners() {
			addOnClickEvent("Screen/ButtonPlay", OnPlayClicked);
			addOnClickEvent("Screen/ButtonConnect", OnConnectClicked);
			Services.EventService.AddListener<SocialConnectionChangeEvent>(OnSocialConnectionChanged);
		}
		
		private void OnPlayClicked() {
			// Buttons are disabled before the asynchronous call to block repeat clicks while it
			// runs.
			disableButtons();
			Services.MapService.Init(OnMapInitialized);
		}
		
		private void OnConnectClicked() {
			disableButtons();
			Services.ViewService.CarView.Throbber.Show();
			Services.FacebookService.Login(OnFbSuccess, OnFbFail);
			// If neither login callback arrives within the delay, OnDelayFail treats the login as
			// failed.
			tween = Services.TweenService.Delay(5, OnDelayFail);
		}
		
		private void OnSocialConnectionChanged(SocialConnectionChangeEvent e) {
			getChild("Screen/ButtonConnect").gameObject.SetActive(!e.connected);
		}

		private void OnFbSuccess() {
			// Cancels the timeout so it cannot report a failure after a successful login.
			RemoveTween();
			Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Connect, "StartSession");
			Services.DataStoreService.FacebookInfo(DataStoreService.FacebookSource.StartSession);
			// Subscribes just before Synchronize, and OnUpdateFinished unsubscribes, so the
			// handler runs once per login. The result flag is not checked, so the map opens either
			// way.
			Services.UpdateService.OnComplete += OnUpdateFinished;
			Services.UpdateService.Synchronize();
		}
		
		private void OnUpdateFinished(bool result) {
			Services.ViewService.CarView.Throbber.Hide();
			Services.ViewService.CarView.HideBlend();
			Services.UpdateService.OnComplete -= OnUpdateFinished;
			Services.MapService.Init(OnMapInitialized);
		}
		
		private void OnDelayFail(ITween obj) {
			OnFbFail();
		}
		
		private void OnFbFail() {
			// Also runs on the timeout path, where it drops the delay that has just fired.
			RemoveTween();
			Services.ViewService.CarView.Throbber.Hide();
			Services.ViewService.CarView.HideBlend();
			Services.PopupService.ShowFacebookFail(() => {});
			// Re-enables the buttons so the player can retry the login or choose Play.
			enableButtons();
		}
		
		private void OnMapInitialized() {
			Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Ftue, "WelcomeScreenButtons");
			Services.ViewService.ShowMap().Show();
			// For a player on level 1, the map immediately starts the first level with the default
			// source.
			if (IsFirstLevel()) {
				Services.MapService.Clicked(1, LevelStartSource.Default);	
			}
		}

		private bool IsFirstLevel() {
			return Services.GameStateService.GameState.playerProgress.Level == 1;
		}
		
		private void RemoveTween() {
			Services.TweenService.Remove(tween);
			tween = null;
		}
	}
}
