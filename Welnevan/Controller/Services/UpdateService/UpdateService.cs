/*
 * Coordinates game data updates. It tracks three sets of versions (reported by the server, saved
 * on the client and shipped in the build), decides what needs refreshing and runs the update
 * executor. Load starts a new executor, retries a corrupted one, or queues a repeat while one is
 * running. On success the staged settings are applied, a game state is ensured and OnComplete
 * fires; on corruption a connect popup appears whose action calls Load again. The crud promise
 * reports its version back through OnCrudBundleDownloaded, which saves ClientVersions.
 */
using UnityEngine;
using Welnevan.Model.Player;
using Welnevan.Model.Game;
using Welnevan.Model;
using Welnevan.Controller.Utils.Executor;
using Welnevan.Controller.Utils;
using Welnevan.View;

using Welnevan.Controller.Services.MeasureService;

namespace Welnevan.Controller.Services.UpdateService
{
    public class UpdateService : IUpdateService
    {
        readonly ICarServices Services;
        
        public IExecutorProvider ExecutorProvider;

        public Versions ServerVersions { get; set; }
        public Versions ClientVersions { get; set; }
        public Versions BuildVersions { get; set; }
        public bool VersionSynchronized { get; set; }
        public string Settings { get; set; }
        public IExecutor Executor { get; set; }

        /// <summary>
        /// Set when Load is called while a run is in progress; FinishExecutor then starts another
        /// run instead of completing.
        /// </summary>
        bool repeat;

        public int DownloadVersionErrorCode { get; set; }
        public bool IsFirstEnter { get; set; }
        public int SettingsVersion { get; set; }
        public int AppVersion { get; set; }

        public event System.Action OnComplete;

        public UpdateService(ICarServices services)
        {
            ExecutorProvider = new ExecutorProvider(services);
            IsFirstEnter = true;
            Services = services;
            // Saved versions are used when present; otherwise a new Versions object is created, so
            // ClientVersions is non-null when construction ends.
            if (services.LocalStorageService.DoesExist<Versions>())
            {
                ClientVersions = services.LocalStorageService.Load<Versions>();
            }
            if (ClientVersions == null)
            {
                ClientVersions = new Versions();
            }
            BuildVersions = JSON.Parse<Versions>(Resources.Load<TextAsset>("Versions").text);
            ServerVersions = new Versions();
        }

        public bool ShouldDownloadSettings()
        {
            // The checks run in order and the first match wins. Example: server settings 4, client
            // 3 and compatible versions trigger a download. Without compatibility, an A/B test
            // change, a client settings version below the build's, or missing saved Settings can
            // still trigger one.
            if (ServerVersions.settingsVersion > ClientVersions.settingsVersion && IsClientCompatibleWithServer())
                return true;
            if (Services.AbTestService.HasTestChanged())
                return true;
            if (ClientVersions.settingsVersion < BuildVersions.settingsVersion)
                return true;
            return !Services.LocalStorageService.DoesExist<Settings>();
        }

        public bool ShouldRefreshMapBundle()
        {
            // Example: a server map version of 3 and a client version of 2 refresh the map only
            // when versions are compatible.
            bool flag = this.ServerVersions.mapVersion > this.ClientVersions.mapVersion;
            return flag && this.IsClientCompatibleWithServer();
        }

        public bool IsClientCompatibleWithServer()
        {
            // In release builds the server version for the running platform must also equal the
            // build's. appleVersion is checked on iPhone and androidVersion on every other
            // platform; other builds need only VersionSynchronized.
            if (Services.Parameters.release)
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return VersionSynchronized && ServerVersions.appleVersion == BuildVersions.appleVersion;
                }
                else
                {
                    return VersionSynchronized && ServerVersions.androidVersion == BuildVersions.androidVersion;
                }
            }
            return VersionSynchronized;
        }

        public void OnCrudBundleDownloaded(int assetVersion)
        {
            ClientVersions.assetsVersion = assetVersion;
            Services.LocalStorageService.Save<Versions>(ClientVersions);
        }

        //Предпочтительно одно из полей либо клиентской либо серверной версии
        //Но в качестве проверки берётся максимум чтобы избежать случая когда
        //версия обновлена согласно серверу, но информация ещё не записалась с предыдущего раза
        public int GetAppVersion()
        {
            return Mathf.Max(Services.UpdateService.ServerVersions.appVersion, Services.UpdateService.ClientVersions.appVersion);
        }

        public void OnMapBundleDownloaded(int mapVersion)
        {
            ClientVersions.mapVersion = mapVersion;
            Services.LocalStorageService.Save<Versions>(ClientVersions);
        }

        public void ReplaceSettings(string value)
        {
            // A null value means no new settings were staged, and nothing changes, not even the
            // saved versions.
            if (value != null)
            {
                Services.AbTestService.OnSettingsReplaced();
                Services.SettingsService.Replace(value);
                ClientVersions.settingsVersion = SettingsVersion;
                ClientVersions.appVersion = GetAppVersion();
                Services.LocalStorageService.Save<Versions>(ClientVersions);
            }
        }

        public void Load()
        {
            // There are three cases. No run or a finished one starts a fresh executor. A corrupted
            // one is executed again, as the connect popup's action does. A running one only flags
            // a repeat.
            if (Executor == null || Executor.Finished)
            {
                Services.MeasureService.Start(MeasureType.Synchronize);
                Executor = ExecutorProvider.CreateExecutor(IsFirstEnter, OnFinished, OnCorupted);
                Executor.Execute();
                // Only the first executor created gets the first-entry path. repeat is cleared
                // because this new run already covers any queued request.
                IsFirstEnter = false;
                repeat = false;
            }
            else if (Executor.Corupted)
            {
                Executor.Execute();
            }
            else
            {
                repeat = true;
            }

        }

        void OnFinished()
        {
            // Cleared first, so a repeat in FinishExecutor creates a new executor.
            Executor = null;
            VersionSynchronized = false;
            // Settings staged during the run are applied and then dropped, so a later run cannot
            // apply them again.
            ReplaceSettings(Settings);
            Settings = null;
            CreateGameState();
            FinishExecutor();
        }

        void OnCorupted()
        {
            // As in OnFinished, clearing the flag makes IsClientCompatibleWithServer return false
            // until the flag is set again.
            VersionSynchronized = false;
            ShowConnect();
        }

        void FinishExecutor()
        {            
            Services.MeasureService.Finish(MeasureType.Synchronize, true);
            // A queued repeat starts the cycle again and returns before the error code, fail
            // reason and OnComplete are touched, so subscribers hear only about the last run.
            if (repeat)
            {
                Load();
                return;
            }            
            DownloadVersionErrorCode = 0;
            Services.SynchronizeService.SetFailReason(SynchronizationFailType.NONE);
            OnComplete?.Invoke();
        }

        void CreateGameState()
        {
            // An existing game state is kept; one is created only when none exists.
            if (Services.GameStateService.GameState == null)
            {
                Services.GameStateService.CreateGameState();
            }
        }

        void ShowConnect()
        {
            // Error code 500 selects the maintenance state. Load is the popup's callback, and with
            // a corrupted executor it runs that same chain again.
            Services.PopupService.ShowConnect(Services.UpdateService.DownloadVersionErrorCode == 500 ? ConnectPopupState.SERVER_MAINTENANCE : ConnectPopupState.DEFAULT, Load);
        }
    }
}
