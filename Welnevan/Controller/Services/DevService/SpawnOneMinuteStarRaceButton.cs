/*
 * Dev-panel action that appends a one-minute test star race, starting at the current service time,
 * to the loaded settings. It copies the first race's minimum level, rewards, qualifying stars and
 * contest rewards, then refreshes the star race service.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class SpawnOneMinuteStarRaceButton : IDevButton
    {
        private readonly ICarServices Services;

        public SpawnOneMinuteStarRaceButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            if (Services.SettingsService.Content != null)
            {
                List<StarRace> starRaces = Services.SettingsService.Content.StarRace;
                // Needs at least one existing star race to copy from; otherwise nothing happens.
                if (starRaces != null && starRaces.Count > 0)
                {
                    StarRace starRace = starRaces[0];
                    // The settings list is changed in place, and the duration is 60,000, one
                    // minute expressed in milliseconds. The id is a random value from 0 up to, but
                    // not including, Int32.MaxValue.
                    starRaces.Add(new StarRace()
                    {
                        minLevel = starRace.minLevel,
                        rewards = starRace.rewards,
                        name = "SuperTest event",
                        starsToQualify = starRace.starsToQualify,
                        contestRewards = starRace.contestRewards,
                        Id = UnityEngine.Random.Range(0, Int32.MaxValue),
                        duration = (long)TimeSpan.FromMinutes(1).TotalMilliseconds,
                        startTime = Services.TimeService.Time
                    });
                    
                    // Refresh is called after the list change so the service takes the new race
                    // into account.
                    Services.StarRaceService.Refresh();
                }
            }
        }

        public string Title()
        {
            return "SpawnOneMinuteStarRace";
        }
    }
}
