/*
 * Ensures the map asset bundle is loaded, using either the copy shipped in streaming assets or a
 * versioned download, and hands the bundle to the asset bundle service. Execute decides whether a
 * reload is needed, picks the version with GetMapVersion, subscribes to the loader, unloads the
 * current maps and starts the load. The loader's success or failure callback then unsubscribes and
 * raises OnDone or OnBroke. The loader is built on a new GameObject in the constructor and can be
 * swapped through the Loader property.
 */
using System;
using Welnevan.Controller.Services.AssetBundleService.Loader;
using Welnevan.Controller.Utils.Executor;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.UpdateService.Promises {
	public class DownloadMapBundlePromise : Promise {
		public const string MapBundleName = "maps";

		public override event Action OnDone;
		public override event Action OnBroke;
		private int mapVersion;
		/// <summary>
		/// Starts true so the first Execute always loads; it is cleared only in OnSuccess, so after
		/// a failed load the next Execute loads again.
		/// </summary>
		private bool notLoaded = true;
		public IAsyncBundleLoader Loader { get; set; }

		public DownloadMapBundlePromise(ICarServices services) : base(services) {
			Loader = new GameObject().AddComponent<AsyncBundleLoader>();
		}

		public override void Execute() {
			if (Services.UpdateService.ShouldRefreshMapBundle() || notLoaded) {
				mapVersion = GetMapVersion();
				// Subscribes before the load starts so that the load's callbacks reach this
				// promise.
				AddListeners();
				Services.AssetBundleService.UnloadMaps();
				// Streaming assets are used only when the chosen version equals the build's
				// version and the platform is not WebGL; for example, build 5 and chosen 5 loads
				// locally, while chosen 6 downloads.
				if (mapVersion == Services.UpdateService.BuildVersions.mapVersion && !Platforms.WebGl) {
					Loader.LoadFromStreaming(Application.streamingAssetsPath + "/maps");
				} else {
					// The timer starts only when Unity's cache lacks this URL and version, so only
					// real downloads are timed.
					if(!Caching.IsVersionCached(GetUrl(), mapVersion)){
						Services.MeasureService.Start(MeasureService.MeasureType.DownloadMap);
					}
					Loader.Load(GetUrl(), mapVersion);
				}
			} else {
				OnDone();
			}
		}

		private void OnSuccess(AssetBundle bundle) {
			Services.MeasureService.Finish(MeasureService.MeasureType.DownloadMap, true);
			notLoaded = false;
			Services.AssetBundleService.InitMap(bundle);
			Services.UpdateService.OnMapBundleDownloaded(mapVersion);
			RemoveListeners();
			OnDone();
		}

		private void OnFail() {
			Services.MeasureService.Finish(MeasureService.MeasureType.DownloadMap, false);
			RemoveListeners();
			OnBroke();
		}

		private void AddListeners() {
			Loader.OnFail += OnFail;
			Loader.OnSuccess += OnSuccess;
		}

		private void RemoveListeners() {
			Loader.OnFail -= OnFail;
			Loader.OnSuccess -= OnSuccess;
		}

		private string GetUrl() {
			// Release URLs include the version folder, for example staticUrl + "bundles/" +
			// platform + "bundle_7/maps"; other URLs carry no version.
			if (Services.Parameters.release) {
				return Services.Parameters.staticUrl + "bundles/" +
					Services.AssetBundleService.GetPlatformName() + "bundle_" + mapVersion + "/" + MapBundleName;
			}
			return Services.Parameters.staticUrl + Services.AssetBundleService.GetPlatformName() + MapBundleName;
		}

		/// <summary>
		/// Uses the server's version when compatible; otherwise the higher of client and build, so
		/// client 3 and build 5 gives 5.
		/// </summary>
		private int GetMapVersion() {
			if (Services.UpdateService.IsClientCompatibleWithServer()) {
				return Services.UpdateService.ServerVersions.mapVersion;
			}
			return Math.Max(Services.UpdateService.ClientVersions.mapVersion, Services.UpdateService.BuildVersions.mapVersion);
		}
	}
}
