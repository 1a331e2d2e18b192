using System;
using UnityEngine;
using Welnevan.Controller.Services;

namespace Welnevan.View
{
    /// <summary>The connect button of the settings popup (the popup shows its log-out button itself).</summary>
    public class SettingsFacebookConnectorButton : AbstractFacebookConnector
    {
        public SettingsFacebookConnectorButton(ICarServices services, GameObject go, Action onFail, Action onSuccess) : base(services, go, onFail, onSuccess)
        {
        }

        /// <summary>
        /// Path from the settings prefab root; SettingsPopup.Build also attaches its own click
        /// handler to this button.
        /// </summary>
        protected override string ConnectButton
        {
            get { return "Background/Box/ButtonsConnectAnim/ButtonConnect"; }
        }
    }
}
