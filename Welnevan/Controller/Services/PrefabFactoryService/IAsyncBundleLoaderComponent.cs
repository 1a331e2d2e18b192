/*
 * Loads GameObjects by path from an AssetBundle passed to Init, either asynchronously with a
 * callback returning IAsyncTask or synchronously; Unload takes no arguments.
 */
using Welnevan.Model.Services;

using UnityEngine;

namespace Welnevan.Controller.Services.PrefabFactoryService
{
	public interface IAsyncBundleLoaderComponent
	{
		void Init(AssetBundle assetBundle);
		IAsyncTask Load(string path, System.Action<GameObject> onComplete);
		void Unload();
		GameObject Load(string path);
	}
}
