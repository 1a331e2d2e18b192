/*
 * Builds the settings popup: the constructor creates the prefab once, translates the button labels
 * and wires the click handlers. Build runs on each showing; it listens for social-connection
 * changes, starts the Facebook connector, blocks game input, announces the popup and dims the car
 * view. Closing, logging out and a Facebook failure each only start the exit animation and disable
 * buttons. The animation callback OnShowOut then undoes Build's changes, hides the popup and,
 * depending on closeState, opens a follow-up logout or failure popup. enableButtons and
 * disableButtons keep the Facebook connector and the left-swipe subscription in step with the
 * buttons.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using UnityEngine;
using UnityEngine.UI;
using Welnevan.Controller.Services.EventService;
using AnalyticsService = Welnevan.Controller.Services.AnalyticsService;
using DataStoreService = Welnevan.Controller.Services.DataStoreService;

namespace Welnevan.View
{
	public class SettingsPopup : BaseGui, IBaseCarPopup
	{
		/// <summary>
		/// Prefab name passed to PrefabFactoryService.Create in the constructor.
		/// </summary>
		public static string GUI = "SettingsScreen";

		public GameObject GO { get { return go; } }
		/// <summary>
		/// Created once in the constructor with OnFbFail and OnFbSuccess as its callbacks; Build
		/// calls Init on it and Destroy tears it down.
		/// </summary>
		public AbstractFacebookConnector FbConnector { get; set; }

		private readonly ICarServices Services;

		/// <summary>
		/// Chooses which follow-up popup OnShowOut opens after the exit animation; Build resets it
		/// to Default so a LogOut or FbFail from an earlier showing does not carry over.
		/// </summary>
		private SettingsPopupCloseState closeState;

		private enum SettingsPopupCloseState
		{
			Default,
			LogOut,
			FbFail
		}

		/// <summary>
		/// Runs once per instance, so the labels and listeners set here persist across showings,
		/// while per-showing setup lives in Build.
		/// </summary>
		public SettingsPopup(ICarServices services) : base(services.AudioService)
		{
			this.Services = services;
			this.go = this.Services.PrefabFactoryService.Create(GUI);

			FbConnector = new SettingsFacebookConnectorButton(this.Services, go, OnFbFail, OnFbSuccess);

			getTextField("Background/Box/Box/ButtonsSupportAnim/ButtonSupport/Text").text = Services.TranslationService.Translate("SettingsPopup_Support");
			getTextField("Background/Box/ButtonsLogOutAnim/ButtonLogOut/Text").text = Services.TranslationService.Translate("SettingsPopup_LogOut");
			getTextField("Background/Box/ButtonsPrivacyAnim/ButtonPrivacy/Text").text = Services.TranslationService.Translate("SettingsPopup_Privacy");
			getTextField("Background/Box/Box/ButtonsFaqAnim/ButtonBack/Text").text = Services.TranslationService.Translate("SettingsPopup_FAQ");

			this.AddListeners();
		}

		/// <summary>
		/// Goes through the on-screen back button's click, so a hardware back gets the same close
		/// handling as a tap: animation, disabled buttons and analytics.
		/// </summary>
		public void Back()
		{
			InvokeClick("Background/Box/Box/ButtonsBackAnim/ButtonBack");
		}

		public SettingsPopup Build()
		{
			// The matching RemoveListener is in Destroy, not in OnShowOut.
			Services.EventService.AddListener<SocialConnectionChangeEvent>(OnSocialConnectionChanged);
			FbConnector.Init();

			addOnClickEvent("Background/Box/ButtonsConnectAnim/ButtonConnect", OnConnectFBClicked);
			
			closeState = SettingsPopupCloseState.Default;

			// Input blocking and the blend set here are undone in OnShowOut.
			this.Services.InputService.Deactivate();
			this.Services.EventService.PopupChanged(PopupType.SETTINGS);
		    this.Services.ViewService.CarView.ShowBlend(0.4f, 0f, 0f, 0f);

		    // The logout button starts visible only when Facebook is already logged in;
		    // OnSocialConnectionChanged keeps it in sync afterwards.
		    getChild("Background/Box/ButtonsLogOutAnim/ButtonLogOut").gameObject.SetActive(Services.FacebookService.IsLoggedIn);

			// Icons are re-read from the audio service on every showing, so changes made elsewhere
			// show up here.
			this.RefreshSoundImage(Services.AudioService.IsSoundOn);
			this.RefreshMusicImage(Services.AudioService.IsMusicOn);
            
			// enableButtons adds OnSwipe with += and disableButtons removes it, so the two calls
			// must alternate; enabling twice in a row would attach the handler twice.
			enableButtons();
			this.Services.AnalyticsService.Helper.OptionsMapEvent("options_opened");
			return this;
		}

		public override void Destroy()
		{
			FbConnector.Destroy();
			Services.EventService.RemoveListener<SocialConnectionChangeEvent>(OnSocialConnectionChanged);
		}

		protected override void disableButtons()
		{
			base.disableButtons();
			FbConnector.Disable();
			// Swipe handling goes off with the buttons, so a left swipe cannot re-trigger the back
			// click during the exit animation.
			Services.GeastureService.Detector.OnSwipe -= OnSwipe;
			Services.GeastureService.SetActive(false);
		}

		protected override void enableButtons()
		{
			base.enableButtons();
			FbConnector.Enable();
			Services.GeastureService.Detector.OnSwipe += OnSwipe;
			Services.GeastureService.SetActive(true);
		}

		private void AddListeners()
		{
			addOnClickEvent("Back", OnCloseClicked);
			addOnClickEvent("Background/Box/Box/ButtonsBackAnim/ButtonBack", OnCloseClicked);
			addOnClickEvent("Background/Box/ButtonsLogOutAnim/ButtonLogOut", OnLogOutClicked);
			addOnClickEvent("Background/Box/Box/ButtonsSupportAnim/ButtonSupport", OnSupportClicked);
			addOnClickEvent("Background/Box/ButtonFacebookAnim/ButtonFacebook", OnInviteClicked);
			addOnClickEvent("Background/Box/ButtonsPrivacyAnim/ButtonPrivacy", OnPrivacyClicked);
			addOnClickEvent("Background/Box/Box/ButtonsSoundAnim/ButtonSound", OnSoundClicked);
			addOnClickEvent("Background/Box/Box/ButtonsMusicAnim/ButtonMusic", OnMusicClicked);
			addOnClickEvent("Background/Box/Box/ButtonsFaqAnim/ButtonBack", OnFAQClicked);
			
			// Attaches an FxComponent that calls OnShowOut from the "SettingsScreenShowOut"
			// effect; that callback is where the popup is really hidden.
			go.AddComponent<FxComponent>().SetCallback("SettingsScreenShowOut", OnShowOut, 0.95f);
		}

		private void OnFAQClicked()
		{
			Services.SupportService.OpenFAQ();
		}

		private void OnConnectFBClicked()
		{
			// Only detaches the swipe and logs the click, so a left swipe cannot close the popup
			// during login; OnFbSuccess reattaches it through enableButtons, and OnFbFail closes
			// the popup.
			Services.GeastureService.Detector.OnSwipe -= OnSwipe;
			Services.GeastureService.SetActive(false);
			Services.AnalyticsService.Helper.FBLoginButtonClicked("map", "options");
		}

		private void OnSocialConnectionChanged(SocialConnectionChangeEvent e)
		{
			getChild("Background/Box/ButtonsLogOutAnim/ButtonLogOut").gameObject.SetActive(e.connected);
		}

		private void OnCloseClicked()
		{
			// closeState stays Default, so OnShowOut opens no follow-up popup.
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			this.disableButtons();
			this.Services.AnalyticsService.Helper.OptionsMapEvent("close");
		}

		private void OnLogOutClicked()
		{
			// Set before the animation so OnShowOut, which runs after this popup is hidden, opens
			// the Facebook logout popup.
			closeState = SettingsPopupCloseState.LogOut;
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			this.disableButtons();
		}

		private void OnSupportClicked()
		{
			Services.SupportService.OpenSupport();
			// Turns gesture detection back on after the support page opens.
			Services.GeastureService.SetActive(true);
			this.Services.AnalyticsService.Helper.OptionsMapEvent("support");
		}

		private void OnPrivacyClicked()
		{
			Services.SupportService.OpenPrivacy();
			Services.GeastureService.SetActive(true);
			this.Services.AnalyticsService.Helper.OptionsMapEvent("privacy_policy");
		}

		private void OnInviteClicked()
		{
			Services.DataStoreService.ActionHelper.Window("invite", InviteSource.Settings.ToString(), "request");
			Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Invite, AnalyticsService.GaEvent.Settings, "Open");
			Services.BranchService.Share();
			Services.GeastureService.SetActive(true);
			this.Services.AnalyticsService.Helper.FBFriendInvitationFromOptions("options");
		}

		private void OnSoundClicked()
		{
			// The old state is read once and the icon is refreshed with its negation. Example:
			// sound on → Sfx disabled, "sound_turned_off" logged, icon set to SOUND_OFF.
			bool isSoundOn = Services.AudioService.IsSoundOn;

			if(isSoundOn)
			{
				Services.AudioService.Disable(Controller.Services.AudioService.CarAudioType.Sfx);
				this.Services.AnalyticsService.Helper.OptionsMapEvent("sound_turned_off");
			}
			else
			{
				Services.AudioService.Enable(Controller.Services.AudioService.CarAudioType.Sfx);
				this.Services.AnalyticsService.Helper.OptionsMapEvent("sound_turned_on");
			}

			RefreshSoundImage(!isSoundOn);
		}

		private void OnMusicClicked()
		{
			bool isMusicOn = Services.AudioService.IsMusicOn;

			if(isMusicOn)
			{
				Services.AudioService.Disable(Controller.Services.AudioService.CarAudioType.Music);
				this.Services.AnalyticsService.Helper.OptionsMapEvent("music_turned_off");
			}
			else
			{
				Services.AudioService.Enable(Controller.Services.AudioService.CarAudioType.Music);
				this.Services.AnalyticsService.Helper.OptionsMapEvent("music_turned_on");
			}

			RefreshMusicImage(!isMusicOn);
		}

		private void OnShowOut(GameObject obj)
		{
			// Restores input and view and hides this popup before any follow-up popup is opened.
			this.Services.EventService.PopupChanged(PopupType.NONE);
			Services.ViewService.CarView.HideBlend();
			Services.InputService.Activate();
			Services.PopupService.Hide(this);

			if(closeState == SettingsPopupCloseState.LogOut)
			{
				Services.PopupService.ShowFacebookLogOut();
			}
			else if(closeState == SettingsPopupCloseState.FbFail)
			{
				// OnFbFailClose reopens the settings, so the user returns here after dismissing
				// the failure popup.
				Services.PopupService.ShowFacebookFail(OnFbFailClose);
			}
		}

		private void OnFbFail()
		{
			// Same exit path as logout, but OnShowOut will show the failure popup instead.
			closeState = SettingsPopupCloseState.FbFail;
			go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
			this.disableButtons();
			this.Services.AnalyticsService.Helper.OptionsMapEvent("fb_fail");
		}

		private void OnFbSuccess()
		{
			Services.AnalyticsService.DesignEvent(AnalyticsService.GaEvent.Connect.ToString(), "Settings");
			Services.DataStoreService.FacebookInfo(DataStoreService.FacebookSource.Settings);
			// Re-enables the connector and swipe that were turned off when the connect button was
			// pressed.
			this.enableButtons();
		}

		private void OnFbFailClose()
		{
			Services.PopupService.ShowSettings();
		}

		private void OnSwipe(SwipeType swipeType)
		{
			// Only a left swipe acts; it clicks the back button, so it runs through
			// OnCloseClicked.
			if(swipeType == SwipeType.LEFT)
			{
				InvokeClick("Background/Box/Box/ButtonsBackAnim/ButtonBack");
			}
		}

		private void RefreshSoundImage(bool isSoundOn)
		{
			// The sprite is chosen only by the flag passed in, not by querying the audio service
			// again.
			UiReference.UiType icon = isSoundOn ? UiReference.UiType.SOUND_ON : UiReference.UiType.SOUND_OFF;
			Image btn = getPlaceholder("Background/Box/Box/ButtonsSoundAnim/ButtonSound/Icon");
			btn.sprite = Services.SpriteFactoryService.Get(icon);
		}

		private void RefreshMusicImage(bool isMusicOn)
		{
			UiReference.UiType icon = isMusicOn ? UiReference.UiType.MUSIC_ON : UiReference.UiType.MUSIC_OFF;
			Image btn = getPlaceholder("Background/Box/Box/ButtonsMusicAnim/ButtonMusic/Icon");
			btn.sprite = Services.SpriteFactoryService.Get(icon);
		}
	}
}
