/*
 * Shows a Facebook invite popup whose texts follow the player's login state, and hands failed
 * Facebook connections over to the failure popup. The constructor builds the prefab and an
 * InviteFacebookConnectorButton that reports back through OnFbFail and OnFbSuccess. Build resets
 * the close state, initialises the connector, rewinds the animator and subscribes to social
 * connection changes; Destroy undoes the subscription and the connector. Every exit runs the
 * show-out animation, and OnShowOut restores input, dim and popup type before hiding. When the
 * exit came from a connection failure, the failure popup opens next and reopens this popup when it
 * closes.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Model;
using UnityEngine;
using Welnevan.Controller.Services.DataStoreService;

namespace Welnevan.View
{
    public class FacebookInvitePopup : BaseGui, IBaseCarPopup
    {
        public static readonly string GUI = "FacebookInvite";
        private readonly ICarServices Services;
        public GameObject GO => go;
        public AbstractFacebookConnector FbConnector { get; set; }

        private enum FacebookInviteCloseState
        {
            Default,
            FbFail
        }

        /// <summary>
        /// Only OnFbFail sets this to FbFail, and each Build resets it to Default, so a failure
        /// from an earlier showing does not carry over.
        /// </summary>
        private FacebookInviteCloseState closeState; 

        private InviteSource Source;

        public FacebookInvitePopup(ICarServices services) : base(services.AudioService)
        {
            Services = services;
            this.go = services.PrefabFactoryService.Create(GUI);
            FbConnector = new InviteFacebookConnectorButton(Services, go, OnFbFail, OnFbSuccess);

            AddListeners();
        }

        public void Back()
        {
            InvokeClick("MainWindow/ButtonCloseAnim/ButtonClose");
        }

        public FacebookInvitePopup Build(InviteSource source)
        {
            Source = source;
            closeState = FacebookInviteCloseState.Default;
            FbConnector.Init();

            // Rebind resets the animator, so a reused popup starts from its initial animation
            // state rather than where the last show-out left it.
            go.GetComponent<Animator>().Rebind();

            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.FACEBOOK);
            Services.ViewService.CarView.ShowBlend(0.4f);
            // Texts start from the current login state and are refreshed by
            // OnSocialConnectionChanged while the popup is open.
            SetTexts(Services.FacebookService.IsLoggedIn);

            Services.EventService.AddListener<SocialConnectionChangeEvent>(OnSocialConnectionChanged);
            enableButtons();
            return this;
        }

        public override void Destroy()
        {
            Services.EventService.RemoveListener<SocialConnectionChangeEvent>(OnSocialConnectionChanged);
            FbConnector.Destroy();
        }

        protected override void disableButtons()
        {
            base.disableButtons();
            // The override also disables the connector button, so it cannot start a new connection
            // while the popup animates out.
            FbConnector.Disable();
        }

        private void AddListeners()
        {
            addOnClickEvent("MainWindow/ButtonCloseAnim/ButtonClose", Close);
            addOnClickEvent("MainWindow/ButtonGreenAnim/ButtonGreen", OnInviteClicked);

            go.AddComponent<FxComponent>().SetCallback("FacebookInviteShowOut", OnShowOut);
        }

        private void OnInviteClicked()
        {
            // Each click is logged with the source given to Build, so Build must run before any
            // button is used.
            Services.DataStoreService.ActionHelper.Window("invite", Source.ToString(), "request");

            Services.AnalyticsService.DesignEvent(GaEvent.Invite, GaEvent.GiftInvite, "Open");
            Services.BranchService.Share();
        }

        private void OnSocialConnectionChanged(SocialConnectionChangeEvent e)
        {
            SetTexts(e.connected);
        }

        private void Close()
        {
            Services.DataStoreService.ActionHelper.Window("invite", Source.ToString(), "close");

            disableButtons();
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        private void OnShowOut(GameObject obj)
        {
            Services.InputService.Activate();
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            Services.PopupService.Hide(this);
           
            // The failure popup is shown only after this one has been hidden. Its close callback
            // rebuilds the invite popup.
            if (closeState == FacebookInviteCloseState.FbFail)
            {
                Services.PopupService.ShowFacebookFail(OnFbFailClose);
            }
        }

        private void SetTexts(bool isLoggedIn)
        {
            getTextField("MainWindow/Ribbon/Title").text = Services.TranslationService.
                Translate(isLoggedIn ? "FacebookInvitePopup_TitleConnected" : "FacebookInvitePopup_TitleNotConnected");
            getTextField("MainWindow/Description").text = Services.TranslationService.
                Translate(isLoggedIn ? "FacebookInvitePopup_DescConnected" : "FacebookInvitePopup_DescNotConnected");
            getTextField("MainWindow/Name").text = Services.TranslationService.
                Translate(isLoggedIn ? "FacebookInvitePopup_DescTwoConnected" : "FacebookInvitePopup_DescTwoNotConnected");
        }

        private void OnFbFail()
        {
            // Unlike Close, this path records no close window action. It leaves closeState set, so
            // OnShowOut opens the failure popup.
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
            disableButtons(); 

            closeState = FacebookInviteCloseState.FbFail;
        }

        private void OnFbFailClose()
        {
            // The popup reopens with InviteSource.Settings, whatever source the first showing had.
            Services.PopupService.ShowFacebookInvite(InviteSource.Settings);
        }

        private void OnFbSuccess()
        {
            Services.AnalyticsService.DesignEvent(GaEvent.Connect, "GiftInvite");
            Services.DataStoreService.FacebookInfo(FacebookSource.GiftInvite);
        }
    }
}
