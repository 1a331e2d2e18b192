/*
 * Creates a map picture from a prefab, places it at its parent node, shifted right by its slot,
 * and fills its picture from the avatar service when a URL is given. It can be tweened to another
 * position and destroyed; once destroyed, a picture that arrives late is ignored.
 */
using System;
using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// A picture standing beside a level node of the map: the player's, a friend's or a fake
    /// friend's. Several avatars on one node stand side by side, by their slot.
    /// </summary>
    public abstract class MapAvatar : IMapAvatar
    {
        /// <summary>
        /// World units between neighbouring slots: slot 2 stands 0.9 right of the node.
        /// </summary>
        public const float SlotOffset = 0.45f;
        public const string PicturePath = "Picture";

        protected readonly ICarServices Services;

        public GameObject Go { get; private set; }

        protected MapAvatar(ICarServices services, string prefab, string url, GameObject parent, int slot)
        {
            Services = services;

            Go = Services.PrefabFactoryService.Create(prefab);
            Go.transform.SetParent(parent.transform, false);
            var position = parent.transform.position;
            // Keeps the node's y and the prefab's z; only x moves with the slot.
            Go.transform.position = new Vector3(position.x + slot * SlotOffset, position.y, Go.transform.position.z);

            // Without a URL no request is made and the prefab's own picture stays.
            if (!string.IsNullOrEmpty(url))
            {
                Services.AvatarService.Get(url, OnPictureLoaded, true);
            }
        }

        public void MoveTo(Vector3 position, float scrollDuration, Action onComplete)
        {
            // Only x and y are tweened; onComplete runs from the tween's completion callback.
            Services.TweenService.Move(Go, new Vector2(position.x, position.y), scrollDuration, tween => onComplete());
        }

        public void Destroy()
        {
            // Go is cleared so that a second Destroy, or a picture still on the way, finds nothing
            // to act on.
            if (Go != null)
            {
                UnityEngine.Object.Destroy(Go);
                Go = null;
            }
        }

        private void OnPictureLoaded(Sprite sprite)
        {
            if (Go == null || sprite == null)
            {
                return;
            }
            Go.transform.Find(PicturePath).GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }
}
