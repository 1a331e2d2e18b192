/*
 * Obtains the crud asset bundle, either from the copy in streaming assets or from a versioned
 * download, then instantiates its CrudReference prefab and hands it to the sprite factory. Execute
 * chooses the version and source, subscribes to the loader and starts the load. OnSuccess
 * initialises the bundle and requests asynchronous instantiation; OnLoaded then records the
 * version with the update service and signals done. A failure unsubscribes and breaks, so a later
 * Execute tries again, while after success every later Execute finishes at once.
 */
using UnityEngine;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Services.MeasureService;
using Welnevan.Controller.Utils.Executor;
using Welnevan.View;
using Welnevan.Controller.Services.AssetBundleService.Loader;

namespace Welnevan.Controller.Services.UpdateService.Promises
{
    public class DownloadCrudBundlePromise : Promise
    {
        public const string CrudGameObjectName = "CrudReference";
        public const string CrudBundleName = "crud";

        readonly GameObject GameObject;

        /// <summary>
        /// Set only after the prefab is instantiated. Once it is true, Execute skips loading, which
        /// matters because the provider reuses this instance across runs and the loader's object
        /// has been destroyed by then.
        /// </summary>
        bool completed;
        int assetVersion;
        public IAsyncBundleLoader Loader { get; set; }

        public override event System.Action OnDone;
        public override event System.Action OnBroke;

        public DownloadCrudBundlePromise(ICarServices services) : base(services)
        {
            GameObject = new GameObject();
            Loader = GameObject.AddComponent<AsyncBundleLoader>();
        }

        public override void Execute()
        {
            if (!completed)
            {
                assetVersion = GetAssetVersion();
                // Listeners are attached before the load starts, so a result raised during the
                // load call is still handled. They are removed on failure or after loading, so a
                // retry after either does not subscribe twice.
                AddListeners();
                // Example: with a build assets version of 5 and a chosen version of 5 on a
                // non-WebGL platform, the shipped file is read. A chosen version of 7, or any
                // version on WebGL, goes through the URL loader.
                if (assetVersion == Services.UpdateService.BuildVersions.assetsVersion && !Platforms.WebGl)
                {
                    Loader.LoadFromStreaming(Application.streamingAssetsPath + "/" + CrudBundleName);
                }
                else
                {
                    // Timing starts only when this URL and version are not in Unity's cache, which
                    // means a real download will take place.
                    if (!Caching.IsVersionCached(GetUrl(), assetVersion))
                    {
                        Services.MeasureService.Start(MeasureType.DownloadCrud);
                    }
                    Loader.Load(GetUrl(), assetVersion);
                }
            }
            else
            {
                OnDone();
            }
        }

        void OnFail()
        {
            Services.MeasureService.Finish(MeasureType.DownloadCrud, false);
            RemoveListeners();
            OnBroke();
        }

        void OnSuccess(AssetBundle bundle)
        {
            Services.MeasureService.Finish(MeasureType.DownloadCrud, true);
            Services.AssetBundleService.InitCrud(bundle);
            // Listeners stay attached until the prefab arrives in OnLoaded.
            Services.AssetBundleService.CreateAsyncCrud(CrudGameObjectName, OnLoaded);
        }

        void OnLoaded(GameObject asset)
        {
            RemoveListeners();
            // The helper object carrying the loader component is destroyed here. From then on only
            // the completed flag keeps Execute from using the loader again.
            GameObject.SafeDestroy();
            Services.SpriteFactoryService.CrudReference = asset.GetComponent<CrudReference>();
            completed = true;
            // Saves the version as the client assets version, which GetAssetVersion uses when
            // client and server are not compatible.
            Services.UpdateService.OnCrudBundleDownloaded(assetVersion);
            OnDone();
        }

        void AddListeners()
        {
            Loader.OnFail += OnFail;
            Loader.OnSuccess += OnSuccess;
        }

        void RemoveListeners()
        {
            Loader.OnFail -= OnFail;
            Loader.OnSuccess -= OnSuccess;
        }

        string GetUrl()
        {
            if (Services.Parameters.release)
            {
                // Release URLs put the version in the path, so version 7 yields staticUrl, then
                // bundles/, the platform name and bundle_7/crud; other builds use one unversioned
                // path. Both forms read assetVersion, so it must be assigned before this is
                // called.
                return Services.Parameters.staticUrl + "bundles/" + Services.AssetBundleService.GetPlatformName() + "bundle_" + assetVersion + "/" + CrudBundleName;
            }
            else
            {
                return Services.Parameters.staticUrl + Services.AssetBundleService.GetPlatformName() + CrudBundleName;
            }
        }

        //Предпочтительно серверная версия
        //Если версии расходятся - берётся максимум между клиентской и зашитой в АПК 
        int GetAssetVersion()
        {
            if (Services.UpdateService.IsClientCompatibleWithServer())
            {
                return Services.UpdateService.ServerVersions.assetsVersion;
            }
            else
            {
                // Example: client 6 and build 5 gives 6, so a newer bundle downloaded earlier is
                // used. Client 3 and build 5 gives 5, which matches the build and reads from
                // streaming assets.
                return System.Math.Max(Services.UpdateService.ClientVersions.assetsVersion, Services.UpdateService.BuildVersions.assetsVersion);
            }
        }
    }
}
