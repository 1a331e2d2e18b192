/*
 * Loads an AssetBundle by url and version, or from streaming assets, and reports the result
 * through OnSuccess or OnFail.
 */
using System;

using UnityEngine;

namespace Welnevan.Controller.Services.AssetBundleService.Loader
{
	public interface IAsyncBundleLoader
	{
		event Action<AssetBundle> OnSuccess;
		event Action OnFail;

		void Load (string url, int version);

		void LoadFromStreaming (string url);
	}
}
