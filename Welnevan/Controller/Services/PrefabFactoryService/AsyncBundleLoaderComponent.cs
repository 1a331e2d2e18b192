/*
 * Loads prefabs from an AssetBundle, either synchronously or through coroutines that wait until
 * Init supplies the bundle. Each asynchronous call takes the next number from a counter as its key
 * in HashToTask. The coroutine uses that key to find its task, hands it a fresh instance of the
 * loaded prefab and removes the entry.
 */
using Welnevan.Model.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.PrefabFactoryService
{
    public class AsyncBundleLoaderComponent : MonoBehaviour, IAsyncBundleLoaderComponent
    {
        private readonly Dictionary<ulong, IAsyncTask> HashToTask = new Dictionary<ulong, IAsyncTask>();
        private AssetBundle Bundle;
        private ulong hash;
        public void Init(AssetBundle bundle)
        {
            Bundle = bundle;
        }

        public IAsyncTask Load(string path, Action<GameObject> onComplete)
        {
            // Keys run 1, 2, 3 and so on; the coroutine captures the value at call time, so later
            // calls do not change it.
            hash++;
            IEnumerator loadCoroutine = LoadCoroutine(path, hash);
            StartCoroutine(loadCoroutine);
            IAsyncTask task = new AsyncTask(onComplete, loadCoroutine);
            // Registering the task after StartCoroutine still works because the coroutine resumes
            // after its first yield no earlier than a later frame, and by then the task is stored.
            HashToTask[hash] = task;
            return task;
        }

        public GameObject Load(string path)
        { 
            GameObject gameMode = Bundle.LoadAsset<GameObject>(path);
            if (gameMode == null)
            {
                throw new UnityException("No asset at:" + path);
            }
            return Instantiate(gameMode);
        }
        public void Unload()
        {
            if (Bundle != null)
            {
                // Passing false unloads the bundle's data but keeps objects already loaded from
                // it, so existing instances stay intact.
                Bundle.Unload(false);
                Bundle = null;
            }
        }

        private IEnumerator LoadCoroutine(string path, ulong key)
        {
            // Loads requested before Init poll once per frame until a bundle is set; loads started
            // after Unload wait the same way.
            while (Bundle == null)
            {
                yield return null;
            }
            AssetBundleRequest request = Bundle.LoadAssetAsync<GameObject>(path);
            yield return request;

            HashToTask[key].OnComplete(Instantiate((GameObject)request.asset));
            HashToTask.Remove(key);
        }
    }
}
