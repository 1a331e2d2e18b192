/*
 * Places a locked feature's prefab beside its unlocking level's node while that node's map is
 * loaded, and takes it away again. From construction it listens to its unlocker; a full unlock, or
 * the end of AnimateTo, makes it leave for good: it stops listening, removes itself from the map
 * service's elements holder and destroys its object. Hide alone only removes the object, so Show
 * can put it back later.
 */
using System;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.MapService;
using Welnevan.Controller.Services.UnlockService;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// A locked feature standing on the map beside the node of the level that unlocks it. It is
    /// shown while its map is shown, and leaves the map once the feature is fully unlocked, or
    /// when it flies to its icon.
    /// </summary>
    public abstract class MapElement : IMapElement
    {
        /// <summary>
        /// World units right of and above the node where the element stands.
        /// </summary>
        public const float OffsetX = 1.2f;
        public const float OffsetY = 0.6f;

        protected readonly ICarServices Services;

        private GameObject go;

        public abstract MapElementType Type { get; }

        protected abstract int UnlockLevel { get; }

        protected abstract string Prefab { get; }

        protected abstract IUnlocker Unlocker { get; }

        public int MapIndex
        {
            // Worked out on each read, from the unlock level through the map info provider.
            get { return Services.MapService.Provider.GetMapIndex(UnlockLevel); }
        }

        protected MapElement(ICarServices services)
        {
            Services = services;
            // Unlocker is read here in the base constructor, so a subclass must be able to return
            // it before its own constructor body has run.
            Unlocker.OnUnlock += OnUnlock;
        }

        public void Show()
        {
            var map = Services.MapService.Maps[MapIndex] as Map;
            // Nothing happens when already shown, or while the map is missing or not yet loaded;
            // the map calls back into the elements holder once it is loaded.
            if (go != null || map == null || map.State != MapState.LOADED)
            {
                return;
            }

            var node = map.GetButton(UnlockLevel);
            if (node == null)
            {
                return;
            }

            go = Services.PrefabFactoryService.Create(Prefab);
            go.name = Prefab;
            // Parented to the map's art, so the element goes when the art is destroyed.
            go.transform.SetParent(map.GO.transform, false);
            var position = node.GO.transform.position;
            go.transform.position = new Vector3(position.x + OffsetX, position.y + OffsetY, go.transform.position.z);
        }

        public void Hide()
        {
            if (go != null)
            {
                UnityEngine.Object.Destroy(go);
                go = null;
            }
        }

        public void AnimateTo(Vector3 position, Action onComplete)
        {
            // With nothing shown the element still leaves, and onComplete runs at once.
            if (go == null)
            {
                Leave();
                onComplete();
                return;
            }

            Services.TweenService.Move(go, new Vector2(position.x, position.y), 0.5f, tween =>
            {
                Leave();
                onComplete();
            });
        }

        private void OnUnlock(UnlockState state)
        {
            // Partial unlocks leave the element on the map; only a full unlock removes it.
            if (state == UnlockState.Full)
            {
                Leave();
            }
        }

        private void Leave()
        {
            // Unsubscribing first makes a later unlock event unable to reach an element that has
            // already left.
            Unlocker.OnUnlock -= OnUnlock;
            Services.MapService.ElementsHolder.Remove(this);
            Hide();
        }
    }
}
