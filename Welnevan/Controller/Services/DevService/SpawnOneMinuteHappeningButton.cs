/*
 * Dev-panel action that appends a one-minute test event, starting at the current service time, to
 * the loaded settings. It copies the first event's minimum level, rewards and boards, then
 * refreshes the happening service.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class SpawnOneMinuteHappeningButton : IDevButton
    {
        private readonly ICarServices Services;

        public SpawnOneMinuteHappeningButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            if (Services.SettingsService.Content != null)
            {
                List<Happening> happenings = Services.SettingsService.Content.Event;
                // Needs at least one existing event to copy from; otherwise nothing happens.
                if (happenings != null && happenings.Count > 0)
                {
                    Happening happening = happenings[0];
                    // The settings list is changed in place, and the duration is 60,000, one
                    // minute expressed in milliseconds. The id is a random value from 0 up to, but
                    // not including, Int32.MaxValue.
                    happenings.Add(new Happening()
                    {
                        minLevel = happening.minLevel,
                        rewards = happening.rewards,
                        boards = happening.boards,
                        name = "SuperTest event",
                        Id = UnityEngine.Random.Range(0, Int32.MaxValue),
                        duration = (long)TimeSpan.FromMinutes(1).TotalMilliseconds,
                        startTime = Services.TimeService.Time
                    });
                    
                    // Refresh is called after the list change so the service takes the new event
                    // into account.
                    Services.HappeningService.Refresh();
                }
            }
        }

        public string Title()
        {
            return "SpawnOneMinuteHappening";
        }
    }
}
