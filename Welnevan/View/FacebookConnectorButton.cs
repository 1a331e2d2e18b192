using System;
using UnityEngine;
using Welnevan.Controller.Services;

namespace Welnevan.View
{
    /// <summary>
    /// The connect button of the lives popups (no lives, ask for lives): once connected, the
    /// button that sends the request to friends takes its place.
    /// </summary>
    public class FacebookConnectorButton : AbstractFacebookConnector
    {
        public FacebookConnectorButton(ICarServices services, GameObject go, Action onFail, Action onSuccess) : base(services, go, onFail, onSuccess)
        {
        }

        /// <summary>
        /// Both paths are relative to the popup's go, so every popup using this button needs the
        /// same hierarchy.
        /// </summary>
        protected override string ConnectButton
        {
            get { return "MainWindow/ButtonsConnectAnim/ButtonConnect"; }
        }

        protected override string ConnectedElement
        {
            get { return "MainWindow/ButtonsSendAnim/ButtonSend"; }
        }
    }
}
