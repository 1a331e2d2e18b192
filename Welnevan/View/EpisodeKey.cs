/*
 * Shows the key of an episode at the height where the following episode begins, and can fly it to
 * the HUD's key icon. Setup creates the prefab once, places it and writes the episode number.
 * Refresh hides the key while its height is outside the camera's view. Animate runs Setup and then
 * tweens the object, destroying it before it calls back. When no episode follows, Setup destroys
 * the key and Animate calls back at once.
 */
using System;
using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// The key of the episode being played, on the strip of the next episode: finishing the
    /// episode, the key flies to the key icon of the HUD and opens the next episode.
    /// </summary>
    public class EpisodeKey : IEpisodeKey
    {
        public const string Prefab = "EpisodeKey";
        public const string NumberPath = "Number";
        public const string ShowInTrigger = "ShowIn";
        public const float FlyDuration = 0.8f;

        private readonly ICarServices Services;

        private float y;

        public GameObject Go { get; private set; }

        public EpisodeKey(ICarServices services)
        {
            Services = services;
        }

        /// <summary>Puts the key of this episode on the strip where the episode after it begins.</summary>
        public void Setup(int episode)
        {
            var next = Services.EpisodeService.GetEpisode(episode + 1);
            // The last episode has no following strip, so no key is shown for it.
            if (next == null)
            {
                Destroy();
                return;
            }

            if (Go == null)
            {
                Go = Services.PrefabFactoryService.Create(Prefab);
                Go.name = Prefab;
            }

            // The following episode's yPos is turned into a map height by
            // MapPositionProvider.ToMapY.
            y = MapPositionProvider.ToMapY(next.yPos);
            Go.transform.position = new Vector3(0, y, Go.transform.position.z);
            Go.transform.Find(NumberPath).GetComponent<TMPro.TextMeshProUGUI>().text = episode.ToString();
            Refresh();
        }

        public void Refresh()
        {
            if (Go == null)
            {
                return;
            }

            var visible = EpisodeClouds.IsSeen(Go.transform.position.y);
            if (Go.activeSelf != visible)
            {
                Go.SetActive(visible);
            }
        }

        public void Animate(int episode, Action onComplete)
        {
            Setup(episode);
            // Go is null here only when Setup found no following episode; the caller still gets
            // its callback.
            if (Go == null)
            {
                onComplete();
                return;
            }

            // Activated even when Refresh has hidden it off screen, so the flight is always
            // visible.
            Go.SetActive(true);
            var target = Services.CarView.KeyIcon.Position;
            // The completion callback destroys the key before onComplete, so the caller already
            // sees Go as null.
            Services.TweenService.Move(Go, target, FlyDuration, tween =>
            {
                Destroy();
                onComplete();
            });
        }

        public void PlayShowIn()
        {
            // Before Setup, or once the key is destroyed, there is nothing to play on.
            if (Go == null)
            {
                return;
            }

            Go.SetActive(true);
            Go.GetComponent<Animator>().SetTrigger(ShowInTrigger);
        }

        public void Destroy()
        {
            if (Go != null)
            {
                UnityEngine.Object.Destroy(Go);
                Go = null;
            }
        }
    }
}
