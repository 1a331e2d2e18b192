using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// The clouds over the locked part of the map, from the strip of the next episode up to the
    /// top of the map. They are shown only while the camera sees some of them.
    /// </summary>
    public class EpisodeClouds : IEpisodeClouds
    {
        public const string Prefab = "EpisodeClouds";

        private readonly ICarServices Services;

        private GameObject go;
        private float bottom;

        public EpisodeClouds(ICarServices services)
        {
            Services = services;
        }

        /// <summary>Whether the camera sees the height y, give or take half a screen.</summary>
        public static bool IsSeen(float y)
        {
            var camera = CameraUtils.main;
            // orthographicSize is half the view height, so 1.5 times it adds half a screen each
            // way. With size 5 and the camera at 100, heights 92.5 to 107.5 count as seen.
            return Mathf.Abs(y - camera.transform.position.y) <= camera.orthographicSize * 1.5f;
        }

        public void Setup(float y)
        {
            bottom = y;
            if (go == null)
            {
                go = Services.PrefabFactoryService.Create(Prefab);
                go.name = Prefab;
            }

            var top = MapPositionProvider.ToMapY(Services.MapService.Provider.GetMapCount());
            // Clamped at 0, so a bottom above the map top gives no height instead of a flipped
            // scale.
            var height = Mathf.Max(0, top - bottom);
            // The clouds are centred between bottom and top. With bottom 40 and top 100, the
            // height is 60 and the centre is 70.
            go.transform.position = new Vector3(0, bottom + height / 2, go.transform.position.z);
            go.transform.localScale = new Vector3(go.transform.localScale.x, height, go.transform.localScale.z);
            Refresh();
        }

        public void Refresh()
        {
            if (go == null)
            {
                return;
            }

            // Shown once the camera's top edge reaches the bottom. There is no upper limit, as the
            // clouds run to the top of the map.
            var visible = CameraUtils.main.transform.position.y + CameraUtils.main.orthographicSize >= bottom;
            if (go.activeSelf != visible)
            {
                go.SetActive(visible);
            }
        }

        public void Destroy()
        {
            if (go != null)
            {
                Object.Destroy(go);
                go = null;
            }
        }
    }
}
