/*
 * Keeps one banner object at a map height and shows it only while that height is near the camera.
 * ShowAt creates the prefab on its first call, moves it to the height while keeping its z, writes
 * the translated name of the next episode and refreshes. Refresh can be called again as the camera
 * moves, and does nothing before ShowAt or after Destroy. Destroy drops the object, so a later
 * ShowAt creates a new one.
 */
using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// The strip across the map where the next, still locked, episode begins, with its name.
    /// It is shown only while the camera sees its height.
    /// </summary>
    public class EpisodeBanner : IEpisodeBanner
    {
        public const string Prefab = "EpisodeBanner";
        public const string NamePath = "Name";

        private readonly ICarServices Services;

        public GameObject Go { get; private set; }

        public float y { get; private set; }

        public EpisodeBanner(ICarServices services)
        {
            Services = services;
        }

        public void ShowAt(float v)
        {
            y = v;
            if (Go == null)
            {
                Go = Services.PrefabFactoryService.Create(Prefab);
                Go.name = Prefab;
            }
            Go.transform.position = new Vector3(0, y, Go.transform.position.z);

            // When the episode service has no episode for NextEpisode, the name text keeps
            // whatever it held before.
            var episode = Services.EpisodeService.GetEpisode(Services.EpisodeService.NextEpisode);
            if (episode != null)
            {
                Go.transform.Find(NamePath).GetComponent<TMPro.TextMeshProUGUI>().text = Services.TranslationService.Translate(episode.name);
            }
            Refresh();
        }

        public void Refresh()
        {
            if (Go == null)
            {
                return;
            }

            // EpisodeClouds.IsSeen allows one and a half orthographic sizes: with size 5 and the
            // camera at y 10, heights from 2.5 to 17.5 count as seen.
            var visible = EpisodeClouds.IsSeen(y);
            if (Go.activeSelf != visible)
            {
                Go.SetActive(visible);
            }
        }

        public void Destroy()
        {
            if (Go != null)
            {
                Object.Destroy(Go);
                // Clearing Go makes Refresh return early and makes the next ShowAt create a fresh
                // object.
                Go = null;
            }
        }
    }
}
