using System;
using UnityEngine;
using Welnevan.Controller.Services;

namespace Welnevan.View
{
    /// <summary>
    /// The connect button on the empty page of the message center (the popup switches between
    /// that page and the requests itself).
    /// </summary>
    public class MessageFacebookConnectorButton : AbstractFacebookConnector
    {
        public MessageFacebookConnectorButton(ICarServices services, GameObject go, Action onFail, Action onSuccess) : base(services, go, onFail, onSuccess)
        {
        }

        /// <summary>
        /// Must match the button MessageCenterPopup attaches its login analytics to, since both
        /// handlers belong to one button.
        /// </summary>
        protected override string ConnectButton
        {
            get { return "MainWindow/Empty/ButtonConnectAnim/ButtonConnect"; }
        }
    }
}
