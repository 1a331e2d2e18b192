using System;
using UnityEngine;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.EventService;

namespace Welnevan.View
{
    /// <summary>
    /// The "connect with Facebook" part of a popup: its connect button logs the player in, and
    /// the popup learns the end through the two actions it gives (a failed login usually closes
    /// the popup and shows the Facebook failure popup). The button shows only while the player is
    /// not connected; an element that needs Facebook (e.g. the send button) shows only once he is.
    /// It works on the popup's own GameObject, which it never destroys. After a login the update runs
    /// again (synchronization and the Facebook updater).
    /// </summary>
    public abstract class AbstractFacebookConnector : BaseGui
    {
        protected readonly ICarServices Services;

        private readonly Action OnFail;
        private readonly Action OnSuccess;
        private bool isConnecting;
        private bool isInitialized;

        protected AbstractFacebookConnector(ICarServices services, GameObject go, Action onFail, Action onSuccess) : base(services.AudioService)
        {
            Services = services;
            this.go = go;
            OnFail = onFail;
            OnSuccess = onSuccess;
        }

        /// <summary>Path of the connect button from the GameObject.</summary>
        protected abstract string ConnectButton { get; }

        /// <summary>Path of what shows only when connected, or null.</summary>
        protected virtual string ConnectedElement
        {
            get { return null; }
        }

        public virtual void Init()
        {
            // Init may run again on the same popup. The previous listeners are removed first, so
            // clicks and events are not handled twice.
            if (isInitialized)
            {
                Release();
            }

            isInitialized = true;
            isConnecting = false;
            addOnClickEvent(ConnectButton, OnConnectClicked);
            Services.EventService.AddListener<SocialConnectionChangeEvent>(OnSocialConnectionChanged);

            // Shows the current state at once instead of waiting for a
            // SocialConnectionChangeEvent.
            Refresh(Services.FacebookService.IsLoggedIn);
            enableButtons();
        }

        public override void Destroy()
        {
            // Releases only once; Destroy without Init, or a second Destroy, does nothing.
            if (isInitialized)
            {
                Release();
                isInitialized = false;
            }
        }

        public void Disable()
        {
            disableButtons();
        }

        public void Enable()
        {
            enableButtons();
        }

        protected virtual void Refresh(bool connected)
        {
            // ConnectButton must resolve under the GameObject; ConnectedElement is optional.
            getChild(ConnectButton).gameObject.SetActive(!connected);
            if (ConnectedElement != null)
            {
                getChild(ConnectedElement).gameObject.SetActive(connected);
            }
        }

        private void Release()
        {
            Services.EventService.RemoveListener<SocialConnectionChangeEvent>(OnSocialConnectionChanged);
            RemoveListeners(ConnectButton);
        }

        private void OnConnectClicked()
        {
            // A second click while a login runs is ignored. The flag clears only in EndConnecting
            // or Init.
            if (isConnecting)
            {
                return;
            }

            isConnecting = true;
            disableButtons();
            Services.ViewService.CarView.Throbber.Show();
            Services.FacebookService.Login(OnLoginSuccess, OnLoginFail);
        }

        private void OnLoginSuccess()
        {
            // A result arriving after Init reset the flag, or after an earlier result, is ignored.
            if (!isConnecting)
            {
                return;
            }

            EndConnecting();
            // After Destroy the buttons are released, so Refresh is skipped; OnSuccess and the
            // update still run.
            if (isInitialized)
            {
                Refresh(true);
            }

            if (OnSuccess != null)
            {
                OnSuccess();
            }

            // The update runs again for the connected player: his progress synchronized with his dataset, then his
            // Facebook name, friends and their ranks (the lists refill as the ranks arrive).
            Services.UpdateService.Load();
        }

        private void OnLoginFail()
        {
            if (!isConnecting)
            {
                return;
            }

            // EndConnecting comes before OnFail, so the throbber is hidden and the buttons are
            // enabled even when OnFail closes the popup.
            EndConnecting();
            if (OnFail != null)
            {
                OnFail();
            }
        }

        private void EndConnecting()
        {
            isConnecting = false;
            Services.ViewService.CarView.Throbber.Hide();
            enableButtons();
        }

        private void OnSocialConnectionChanged(SocialConnectionChangeEvent e)
        {
            Refresh(e.connected);
        }
    }
}
