/*
 * Starts an asynchronous GameObject load by path and returns an IAsyncTask; the result arrives
 * through a callback.
 */
using Welnevan.Model.Services;
using UnityEngine;

namespace Welnevan.Controller.Services.PrefabFactoryService
{
	public interface IAsyncLoaderComponent
	{
		IAsyncTask Load(string path, System.Action<GameObject> onComplete);
	}
}
