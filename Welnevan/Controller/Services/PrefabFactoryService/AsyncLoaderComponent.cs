/*
 * Loads prefabs asynchronously from Resources and instantiates them. Each pending call is tracked
 * by an incrementing key in HashToTask until its coroutine delivers the instance to the task's
 * OnComplete.
 */
using Welnevan.Model.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.PrefabFactoryService
{
    public class AsyncLoaderComponent : MonoBehaviour, IAsyncLoaderComponent
    {
        private readonly Dictionary<ulong, IAsyncTask> HashToTask = new Dictionary<ulong, IAsyncTask>();
        private ulong hash;

        public IAsyncTask Load(string path, Action<GameObject> onComplete)
        {
            hash++;
            IEnumerator loadCoroutine = LoadCoroutine(path, hash);
            StartCoroutine(loadCoroutine);
            IAsyncTask task = new AsyncTask(onComplete, loadCoroutine);
            HashToTask[hash] = task;
            return task;
        }

        private IEnumerator LoadCoroutine(string path, ulong key)
        {
            ResourceRequest request = Resources.LoadAsync<GameObject>(path);
            yield return request;

            // The entry is removed only after OnComplete returns, so the key finds the task for
            // the whole load.
            HashToTask[key].OnComplete(Instantiate((GameObject)request.asset));
            HashToTask.Remove(key);
        }
    }
}
