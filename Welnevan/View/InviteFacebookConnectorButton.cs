using System;
using UnityEngine;
using Welnevan.Controller.Services;

namespace Welnevan.View
{
    /// <summary>The connect button of the invite popup, beside its invite button.</summary>
    public class InviteFacebookConnectorButton : AbstractFacebookConnector
    {
        public InviteFacebookConnectorButton(ICarServices services, GameObject go, Action onFail, Action onSuccess) : base(services, go, onFail, onSuccess)
        {
        }

        protected override string ConnectButton
        {
            // The path is relative to the popup's root and must match the prefab's hierarchy.
            get { return "MainWindow/ButtonConnectAnim/ButtonConnect"; }
        }
    }
}
