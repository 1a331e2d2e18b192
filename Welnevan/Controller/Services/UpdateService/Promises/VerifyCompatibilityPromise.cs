/*
 * One step of an update chain that checks whether any settings are available and whether this
 * client may run against the server.
 */
using System;
using Welnevan.Controller.Utils.Executor;

namespace Welnevan.Controller.Services.UpdateService.Promises
{
    public class VerifyCompatibilityPromise : IPromise
    {
        private readonly ICarServices Services;

        public event Action OnResolve;
        public event Action OnReject;

        public VerifyCompatibilityPromise(ICarServices services)
        {
            Services = services;
        }

        public void Execute()
        {
            // With both settings sources missing, synchronized server versions that reject this
            // client show the update popup and leave the promise pending. Missing settings alone
            // reject. Any available settings resolve without a compatibility check.
            if (Services.UpdateService.Settings == null && Services.SettingsService.Content == null && AreSettingsSynchronizedAndClientNotCompatible())
            {
                Services.NativePopupService.ShowUpdatePopup();
            }
            else if (Services.UpdateService.Settings == null && Services.SettingsService.Content == null)
            {
                OnReject();
            }
            else
            {
                OnResolve();
            }
        }

        private bool AreSettingsSynchronizedAndClientNotCompatible()
        {
            return Services.UpdateService.ServerVersions.synchronized && !Services.UpdateService.IsClientCompatibleWithServer();
        }

    }
}
