/*
 * Serves two asset bundle groups, map and crud. Both are set up from an AssetBundle, loaded
 * asynchronously by path through a GameObject callback and an IAsyncTask handle, and unloaded
 * separately; crud alone also has a synchronous load.
 */
using Welnevan.Model.Services;

using System;

using UnityEngine;

namespace Welnevan.Controller.Services.AssetBundleService
{
	public interface IAssetBundleService
	{
		void InitMap (AssetBundle bundle);

		void InitCrud (AssetBundle bundle);

		string GetPlatformName ();

		IAsyncTask CreateAsyncMap (string path, Action<GameObject> onLoaded);

		IAsyncTask CreateAsyncCrud (string path, Action<GameObject> onLoaded);

		GameObject LoadCrudGameObject (string path);

		void UnloadMaps ();

		void UnloadCrud ();
	}
}
