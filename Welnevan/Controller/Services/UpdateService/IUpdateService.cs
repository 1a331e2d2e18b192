/*
 * Tracks server, client and build Versions along with the settings text, the app and settings
 * version numbers, a synchronized flag and a download error code. It answers whether settings or
 * the map bundle should be downloaded and whether the client is compatible with the server, and it
 * exposes an OnComplete event.
 */
using System;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.UpdateService
{
    public interface IUpdateService
    {
        event Action OnComplete;

        string Settings { get; set; }

        Versions ServerVersions { get; set; }

        /// <summary>
        /// ClientVersions and BuildVersions are read-only, unlike ServerVersions.
        /// </summary>
        Versions ClientVersions { get; }

        Versions BuildVersions { get; }

        bool VersionSynchronized { get; set; }

        int DownloadVersionErrorCode { get; set; }

        int SettingsVersion { get; set; }

        int AppVersion { get; set; }

        void Load();

        void ReplaceSettings(string value);

        bool ShouldDownloadSettings();

	    bool ShouldRefreshMapBundle();

        bool IsClientCompatibleWithServer();

        /// <summary>
        /// Each callback takes the version number of the bundle that was downloaded.
        /// </summary>
        void OnMapBundleDownloaded(int mapVersion);

        void OnCrudBundleDownloaded(int assetVersion);

        int GetAppVersion();
    }
}
