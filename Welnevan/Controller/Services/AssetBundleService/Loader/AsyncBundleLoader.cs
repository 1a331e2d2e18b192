using System;
using System.Collections;

using UnityEngine;

namespace Welnevan.Controller.Services.AssetBundleService.Loader
{
	/// <summary>
	/// Gets an asset bundle (the maps or the crud) for the update promises: downloaded from the
	/// static host (kept in Unity's cache by version) or read from the streaming assets shipped
	/// with the build. It reports the bundle through OnSuccess, or OnFail when none came.
	/// </summary>
	public class AsyncBundleLoader : MonoBehaviour, IAsyncBundleLoader
	{
		public event Action<AssetBundle> OnSuccess;
		public event Action OnFail;

		public void Load (string url, int version)
		{
			StartCoroutine (Download (url, version));
		}

		public void LoadFromStreaming (string url)
		{
			StartCoroutine (ReadStreaming (url));
		}

		private IEnumerator Download (string url, int version)
		{
			// LoadFromCacheOrDownload may only be used once the cache is ready.
			while (!Caching.ready) {
				yield return null;
			}

			// With the same url and version the bundle comes from the cache; another version
			// downloads it again.
			using (var www = WWW.LoadFromCacheOrDownload (url, version)) {
				yield return www;

				// A failed download is reported through OnFail only; nothing is thrown.
				if (!string.IsNullOrEmpty (www.error)) {
					Debug.LogWarning ("Bundle download failed: " + url + " " + www.error);
					Finish (null);
					yield break;
				}

				Finish (www.assetBundle);
			}
		}

		private IEnumerator ReadStreaming (string url)
		{
			// Waits one frame, so OnSuccess and OnFail always come after LoadFromStreaming has
			// returned, as for a download.
			yield return null;
			Finish (AssetBundle.LoadFromFile (url));
		}

		private void Finish (AssetBundle bundle)
		{
			// LoadFromFile gives null when the file cannot be read, which also ends in OnFail.
			if (bundle == null) {
				if (OnFail != null) OnFail ();
				return;
			}

			if (OnSuccess != null) OnSuccess (bundle);
		}
	}
}
