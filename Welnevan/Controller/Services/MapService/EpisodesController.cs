/*
 * Shows the banner, clouds and key that mark the next episode on the map and keeps them in step
 * with the player's level. Init records the player's episode; only when a next episode is
 * available does it subscribe to level changes, register Refresh with the tween service and build
 * the views. A level change rebuilds the views at the new position, or tears everything down once
 * no next episode remains. Destroy undoes Init only if Init got that far.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.View;
using UnityEngine;
using static System.String;

namespace Welnevan.Controller.Services.MapService
{
    public class EpisodesController : IEpisodesController, Destroyable
    {
        public IEpisodeClouds EpisodeClouds;
        public IEpisodeBanner Banner { get; set; }
        public IEpisodeKey Key { get; set; }

        public bool NewEpisode { get; private set; }

        private readonly ICarServices Services;
        private ITween refreshTween;
        private int episode;

        private bool initialized;

        public EpisodesController(ICarServices services)
        {
            Services = services;
        }

        public void Init()
        {
            CheckIfEpisodeFinished();

            if (!Services.EpisodeService.NextEpisodeAvailable())
                return;

            initialized = true;
            Services.GameStateService.OnLevelChanged += Rebuild;

            // The returned handle is kept so Destroy can remove exactly this tween.
            refreshTween = Services.TweenService.DummyUpdate(-1, Refresh);
            SetupView();
        }

        private void SetupView()
        {
            Create();

            var episode = Services.EpisodeService.GetEpisode(Services.EpisodeService.NextEpisode);
            var stripPosition = MapPositionProvider.ToMapY(episode.yPos);
            Banner.ShowAt(stripPosition);
            EpisodeClouds.Setup(stripPosition);
            // Key receives the episode number minus one.
            Key.Setup(episode.episode - 1);
        }

        public void Destroy()
        {
            if (!initialized)
                return;

            Services.TweenService.Remove(refreshTween);
            Services.GameStateService.OnLevelChanged -= Rebuild;
            refreshTween = null;

            EpisodeClouds.Destroy();
            Banner.Destroy();
            Key.Destroy();
            initialized = false;
        }

        private void CheckIfEpisodeFinished()
        {
            var currentEpisode = Services.EpisodeService.PlayerEpisode;
            // Compares against the episode seen by the previous Init or Rebuild, so the first Init
            // never reports a new episode; for example, a stored 2 and a current 3 set NewEpisode.
            NewEpisode = episode > 0 && currentEpisode > episode;
            episode = currentEpisode;
        }

        private void Rebuild(int arg1, GameStateChangeSource arg2)
        {
            episode = Services.EpisodeService.PlayerEpisode;
            if (!Services.EpisodeService.NextEpisodeAvailable())
            {
                Destroy();
                return;
            }
            // The views are destroyed but their references are kept, so Create in SetupView reuses
            // the same objects instead of building new ones.
            EpisodeClouds.Destroy();
            Banner.Destroy();
            Key.Destroy();

            SetupView();
        }

        private void Create()
        {
            // Views are created only when missing, so an instance assigned earlier is kept.
            if (Banner == null)
                Banner = new EpisodeBanner(Services);

            if (EpisodeClouds == null)
                EpisodeClouds = new EpisodeClouds(Services);

            if (Key == null)
                Key = new EpisodeKey(Services);
        }

        private void Refresh(float deltaTime)
        {
            EpisodeClouds.Refresh();
            Banner.Refresh();
            Key.Refresh();
        }
    }
}
