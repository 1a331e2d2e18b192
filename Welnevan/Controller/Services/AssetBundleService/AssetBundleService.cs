using Welnevan.Controller.Services.PrefabFactoryService;
using Welnevan.Model.Services;

using System;

using UnityEngine;

namespace Welnevan.Controller.Services.AssetBundleService
{
	/// <summary>
	/// Holds the two downloaded asset bundles: the maps and the "crud" (the shared art). The update
	/// promises download them (DownloadMapBundlePromise, DownloadCrudBundlePromise) and hand them
	/// here; prefabs are then made from them, at once or asynchronously through an
	/// AsyncBundleLoaderComponent, which waits for its bundle if it is not there yet.
	/// </summary>
	public class AssetBundleService : IAssetBundleService
	{
		private readonly ICarServices Services;
		private readonly IAsyncBundleLoaderComponent mapLoader;
		private readonly IAsyncBundleLoaderComponent crudLoader;

		public AssetBundleService (ICarServices services)
		{
			Services = services;
			// Both loaders live from here on; the bundles are given to them later through InitMap
			// and InitCrud.
			mapLoader = CreateLoader ("MapBundleLoader");
			crudLoader = CreateLoader ("CrudBundleLoader");
		}

		public void InitMap (AssetBundle bundle)
		{
			mapLoader.Init (bundle);
		}

		public void InitCrud (AssetBundle bundle)
		{
			crudLoader.Init (bundle);
		}

		/// <summary>The folder of this platform's bundles on the static host, e.g. "Android/".</summary>
		public string GetPlatformName ()
		{
			// The editor on Windows, and any platform not listed, falls through to
			// "StandaloneWindows/".
			switch (Application.platform) {
			case RuntimePlatform.Android:
				return "Android/";
			case RuntimePlatform.IPhonePlayer:
				return "iOS/";
			case RuntimePlatform.WebGLPlayer:
				return "WebGL/";
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXEditor:
				return "StandaloneOSX/";
			case RuntimePlatform.LinuxPlayer:
			case RuntimePlatform.LinuxEditor:
				return "StandaloneLinux64/";
			default:
				return "StandaloneWindows/";
			}
		}

		public IAsyncTask CreateAsyncMap (string path, Action<GameObject> onLoaded)
		{
			return mapLoader.Load (path, onLoaded);
		}

		public IAsyncTask CreateAsyncCrud (string path, Action<GameObject> onLoaded)
		{
			return crudLoader.Load (path, onLoaded);
		}

		public GameObject LoadCrudGameObject (string path)
		{
			// Unlike the async loads, this returns the object directly, with no wait for the
			// bundle.
			return crudLoader.Load (path);
		}

		public void UnloadMaps ()
		{
			mapLoader.Unload ();
		}

		public void UnloadCrud ()
		{
			crudLoader.Unload ();
		}

		/// <summary>
		/// Unity objects are made here, so the service must be built on the main thread.
		/// </summary>
		private static IAsyncBundleLoaderComponent CreateLoader (string name)
		{
			var go = new GameObject (name);
			// Kept across scene loads, so the bundles and pending loads survive a change of scene.
			UnityEngine.Object.DontDestroyOnLoad (go);
			return go.AddComponent<AsyncBundleLoaderComponent> ();
		}
	}
}
