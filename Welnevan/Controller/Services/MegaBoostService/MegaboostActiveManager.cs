/*
 * Tracks the megaboosts in effect, stored in the game state's activeMegaboost list with a type, a
 * start time and a duration, measured in TimeService.Time units. At most one entry per type is
 * used. Update checks once per second, reports the time left, and removes and reports each boost
 * whose time is over.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Controller.Services.FreeBoostService;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.MegaBoostService
{
    /// <summary>
    /// The megaboosts running now (GameState.activeMegaboost: type, start, duration): a megaboost added while
    /// one of its type runs lengthens it; every second the time left is reported, and a boost whose time is
    /// over is dropped and reported ended.
    /// </summary>
    public class MegaboostActiveManager : IFreeBoostActiveManager
    {
        private const float TickInterval = 1f;

        private readonly ICarServices Services;
        /// <summary>
        /// Starts at 0, so the first Update checks at once; after that it counts seconds down to
        /// the next check.
        /// </summary>
        private float tickTime;

        public event Action<BoostType, long> OnTimeChanged;
        public event Action<BoostType> OnAdded;
        public event Action<BoostType> OnEnded;

        public MegaboostActiveManager(ICarServices services)
        {
            Services = services;
        }

        private List<ActiveMegaboost> Active
        {
            get
            {
                var gameState = Services.GameStateService.GameState;
                return gameState == null ? null : gameState.activeMegaboost;
            }
        }

        public bool IsActive(BoostType boostType)
        {
            var active = Find(boostType);
            // An entry that has expired but is not yet removed counts as inactive.
            return active != null && TimeLeft(active) > 0;
        }

        public void Add(BoostType boostType, long duration)
        {
            if (Active == null || duration <= 0)
            {
                return;
            }

            var active = Find(boostType);
            if (active != null && TimeLeft(active) > 0)
            {
                // The start time is kept and only the duration grows: started at 100 with a
                // duration of 50 and now at 120, 30 is left; adding 40 gives a duration of 90 and
                // 70 left.
                active.duration += duration;
            }
            else
            {
                if (active != null)
                {
                    // An expired entry of this type is replaced by a fresh one starting now,
                    // instead of being lengthened.
                    Active.Remove(active);
                }
                Active.Add(new ActiveMegaboost { type = boostType, startTime = Services.TimeService.Time, duration = duration });
            }
            Services.GameStateService.Save();
            if (OnAdded != null) OnAdded(boostType);
            if (OnTimeChanged != null) OnTimeChanged(boostType, TimeLeft(Find(boostType)));
        }

        public void Update(float deltaTime)
        {
            tickTime -= deltaTime;
            if (tickTime > 0 || Active == null || Active.Count == 0)
            {
                return;
            }
            tickTime = TickInterval;

            var active = Active;
            // Walking backward lets RemoveAt drop entries without skipping the next one.
            for (int i = active.Count - 1; i >= 0; i--)
            {
                var boost = active[i];
                long left = TimeLeft(boost);
                if (left > 0)
                {
                    if (OnTimeChanged != null) OnTimeChanged(boost.type, left);
                    continue;
                }

                active.RemoveAt(i);
                Services.GameStateService.Save();
                if (OnEnded != null) OnEnded(boost.type);
            }
        }

        private ActiveMegaboost Find(BoostType boostType)
        {
            var active = Active;
            if (active == null) return null;
            for (int i = 0; i < active.Count; i++)
            {
                if (active[i].type == boostType) return active[i];
            }
            return null;
        }

        private long TimeLeft(ActiveMegaboost active)
        {
            // Clamped at zero, so an expired boost reads 0 rather than a negative time.
            return Math.Max(0, active.startTime + active.duration - Services.TimeService.Time);
        }
    }
}
