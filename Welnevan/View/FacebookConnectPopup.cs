/*
 * Popup that offers a Facebook login. Build stores the close callback, blocks game input, shows
 * the blend and enables the buttons. Connect starts the login with a 5 second timeout, and a
 * successful login runs a game-state update and then map initialization before closing. Every exit
 * plays the show-out animation. Its callback restores input, hides the popup and then either calls
 * the close callback or, after a failed login, shows a failure popup whose retry opens a new
 * connect popup with the same callback.
 */
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.SpriteService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Welnevan.View
{
    public class FacebookConnectPopup : BaseGui, IBaseCarPopup
    {
        public static string GUI = "View/Facebook/FacebookConnectScreen";
        private readonly ICarServices Services;
        private ITween tween;
        private System.Action OnClose;

        /// <summary>
        /// Records why the popup closed, so the show-out callback knows whether to hand control
        /// back or show the failure popup.
        /// </summary>
        private enum FacebookConnectPopupQuitState {
            DEFAULT,
            FACEBOOK_FAIL
        }

        private FacebookConnectPopupQuitState quitState;

        public FacebookConnectPopup(ICarServices services) :base(services.AudioService) {
            Services = services;
            go = services.PrefabFactoryService.Create(GUI);
            AddListeners();
            getTextField("MainWindow/ButtonsConnectAnim/ButtonConnect/Text").text = Services.TranslationService.Translate("FacebookConnector_Connect");
            getTextField("MainWindow/Description").text = Services.TranslationService.Translate("FacebookLogin_Description");
            getTextField("MainWindow/Ribbon/Title").text = Services.TranslationService.Translate("FacebookLogin_Title");
        }
        
        public GameObject GO {
            get {
                return go;
            }
        }

        public void Back()
        {
            // Back simulates a press of the close button, so it takes the same close path.
            InvokeClick("MainWindow/ButtonsCloseAnim/ButtonClose");
        }
        
        public FacebookConnectPopup Build(Action onClose) {
            OnClose = onClose;
            // Reset on each Build, so a reused instance starts with the normal exit.
            quitState = FacebookConnectPopupQuitState.DEFAULT;
            Services.InputService.Deactivate();
            Services.EventService.PopupChanged(PopupType.FACEBOOK);
            Services.ViewService.CarView.ShowBlend();
            enableButtons();

            return this;
        }

        public override void Destroy()
        {
        }

        private void AddListeners() {
            addOnClickEvent("MainWindow/ButtonsConnectAnim/ButtonConnect", OnConnectClicked);
            addOnClickEvent("MainWindow/ButtonsCloseAnim/ButtonClose", Close);
            // The show-out handler is attached to the close animation, so all cleanup happens in
            // OnShowOut rather than in Close.
            go.AddComponent<FxComponent>().SetCallback("FacebookConnectScreenShowOut", OnShowOut, 0.95f);
        }

        private void OnConnectClicked() {
            disableButtons();
            Services.ViewService.CarView.Throbber.Show();
            Services.FacebookService.Login(OnLoginSuccess, OnFbFail);
            // The delay works as a timeout: without a login answer within 5 seconds, OnFbFail
            // closes the popup as a failure. Each outcome removes the tween first.
            tween = Services.TweenService.Delay(5f, OnFbFail);
        }

        private void OnLoginSuccess() {
            RemoveTween();
            Services.AnalyticsService.DesignEvent(GA_EVENT.Connect.ToString(), "StartSession");
            // Subscribed before Synchronize is called, so a completion raised during the call is
            // not missed.
            Services.UpdateService.OnComplete += OnUpdateFinished;
            Services.UpdateService.Synchronize();
        }

        private void OnUpdateFinished(bool result) {
            Services.UpdateService.OnComplete -= OnUpdateFinished;
            // The update result is ignored; the popup closes after map initialization whether or
            // not synchronization succeeded.
            Services.MapService.Init(Close);
        }

        private void OnFbFail() {
            RemoveTween();
            // Set before Close, so the show-out callback sees the failure.
            quitState = FacebookConnectPopupQuitState.FACEBOOK_FAIL;
            Close();
        }

        private void Close() {
            Services.ViewService.CarView.Throbber.Hide();
            disableButtons();
            // Close only starts the animation; restoring input, removing the blend and hiding the
            // popup wait for OnShowOut.
            go.GetComponent<Animator>().SetTrigger(AnimationHashes.SHOW_OUT);
        }

        /// <summary>
        /// Declared new because it hides a base member with the same name.
        /// </summary>
        private new void OnShowOut(UnityEngine.GameObject obj) {
            Services.InputService.Activate();
            Services.EventService.PopupChanged(PopupType.NONE);
            Services.ViewService.CarView.HideBlend();
            Services.AnalyticsService.DesignEvent(GA_EVENT.Ftue, "FBLoginWindow");
            Services.PopupService.Hide(this);
            if (quitState == FacebookConnectPopupQuitState.DEFAULT && OnClose != null) {
               OnClose();
            } else if (quitState == FacebookConnectPopupQuitState.FACEBOOK_FAIL ) {
                Services.PopupService.ShowFacebookFail(ShowFacebookConnectPopup);
            }
        }

        private void ShowFacebookConnectPopup() {
            // Passes the original close callback on, so the new popup ends the same way.
            Services.PopupService.ShowFacebookConnect(OnClose);
        }

        private void RemoveTween() {
            Services.TweenService.Remove(tween);
            tween = null;
        }
        
    }
}
