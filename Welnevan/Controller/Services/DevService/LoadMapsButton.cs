/*
 * Developer button that downloads the maps asset bundle with a temporary loader and hands it to
 * the asset bundle service.
 */
using System;
using Welnevan.Controller.Services.Game;
using Welnevan.Controller.Services.AssetBundleService.Loader;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class LoadMapsButton : IDevButton
    {
        private readonly ICarServices Services;

        public LoadMapsButton(ICarServices services)
        {
            this.Services = services;
        }

        public void Action()
        {
			// The loader lives on its own GameObject, which is destroyed on either outcome.
			AsyncBundleLoader loader = new GameObject().AddComponent<AsyncBundleLoader>();
			loader.OnFail += ()=> {
				UnityEngine.Object.Destroy(loader.gameObject);
			};
			loader.OnSuccess += (bundle) =>
			{
				UnityEngine.Object.Destroy(loader.gameObject);			
				Services.AssetBundleService.InitMap(bundle);
			};
			// The URL is staticUrl, then the platform name, then "maps", with no separator added.
			// The version is the server's assets version once versions are synchronized, otherwise
			// the client's.
			loader.Load(Services.Parameters.staticUrl + Services.AssetBundleService.GetPlatformName() + "maps",
	                     Services.UpdateService.VersionSynchronized ? Services.UpdateService.ServerVersions.assetsVersion : Services.UpdateService.ClientVersions.assetsVersion);
        }

        public string Title()
        {
            return "LoadMaps";
		}
	}
}
