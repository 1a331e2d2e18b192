/*
 * Reuses Unity GameObjects, keyed by resource name. GetObject takes an object from that name's
 * queue, or when none is waiting creates one through the prefab factory and names it after the
 * resource. SetObject resets an object, parks it under a shared "Pool" transform and queues it by
 * its name. Because the name is the pool key, an object returns to the right pool only while its
 * name still equals the resource it came from.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.PrefabFactoryService;
using UnityEngine;

namespace Welnevan.Controller.Services.PoolService
{
    public class PoolService : IPoolService
    {
        /// <summary>
        /// Resource names ending in this suffix are built with CreateDynamic instead of Create.
        /// </summary>
        private const string dynamicResourceSufix = ".prefab";
        private readonly IPrefabFactoryService prefabFactoryService;
        private readonly Dictionary<string, Queue<GameObject>> pools;

        /// <summary>
        /// Parent of every pooled object, created in the constructor.
        /// </summary>
        public Transform transform;

        public PoolService(IPrefabFactoryService prefabFactoryService)
        {
            this.prefabFactoryService = prefabFactoryService;
            pools = new Dictionary<string, Queue<GameObject>>();

            CreatePoolTransform();
        }

        public GameObject GetObject(string resource, bool shouldActivate = true)
        {
            Queue<GameObject> pool = null;
            pools.TryGetValue(resource, out pool);

            // A newly created object is returned as the factory made it, so shouldActivate applies
            // only to pooled objects.
            return pool != null && pool.Count > 0 ? DequeueGameObject(pool, shouldActivate) : CreateNewGameObject(resource);
        }

        public bool IsInPool(string resource)
        {
            Queue<GameObject> pool = null;
            pools.TryGetValue(resource, out pool);

            return pool != null && pool.Count > 0;
        }

        public int PoolCount(string resource)
        {
            Queue<GameObject> pool = null;
            pools.TryGetValue(resource, out pool);

            return pool == null ? 0 : pool.Count;
        }

        public void SetObject(GameObject gameObject)
        {
            // The pool for a name is created the first time an object with that name is returned.
            if (!pools.ContainsKey(gameObject.name))
                CreatePool(gameObject.name);

            ResetGameObject(gameObject);
            pools[gameObject.name].Enqueue(gameObject);
        }

        private void CreatePoolTransform()
        {
            transform = new GameObject("Pool").transform;
        }

        private void CreatePool(string resource)
        {
            pools.Add(resource, new Queue<GameObject>());
        }

        private void ResetGameObject(GameObject go)
        {
            go.SetActive(false);
            go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            go.transform.rotation = Quaternion.identity;
            // Passing false keeps the local transform values as set above, and dequeued objects
            // stay under this parent until the caller moves them.
            go.transform.SetParent(transform, false);
        }

        private GameObject DequeueGameObject(Queue<GameObject> pool, bool shouldActivate)
        {
            var gameObject = pool.Dequeue();

            if (shouldActivate)
                gameObject.SetActive(true);

            return gameObject;
        }

        private GameObject CreateNewGameObject(string resource)
        {
            var go = IsDynamicResource(resource) ? prefabFactoryService.CreateDynamic(resource) : prefabFactoryService.Create(resource);

            // A missing resource throws a UnityException that names it, so callers never get null.
            if (go == null)
                throw new UnityException("Dodaj " + resource + " do ResourceReferences");

            go.name = resource;
            return go;
        }

        private bool IsDynamicResource(string resource)
        {
            return resource.EndsWith(dynamicResourceSufix);
        }
    }
}
