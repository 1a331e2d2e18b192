/*
 * Keeps its list inside the game state, so the boosts are saved with it, and reads it fresh
 * through Active on every call. Add and Update are the only writers, and both call Save after a
 * change. Time left is start plus duration minus TimeService time, floored at zero. Update must be
 * called each frame with the frame time so the countdown can throttle the scan.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.FreeBoostService
{
    /// <summary>
    /// The free boosts running now (GameState.activeFreeBoosts: type, start, duration): a boost added while
    /// one of its type runs lengthens it; every second the time left is reported, and a boost whose time is
    /// over is dropped and reported ended.
    /// </summary>
    public class FreeBoostActiveManager : IFreeBoostActiveManager
    {
        private const float TickInterval = 1f;

        private readonly ICarServices Services;
        /// <summary>
        /// Starts at 0, so the first Update that finds a boost scans at once.
        /// </summary>
        private float tickTime;

        public event Action<BoostType, long> OnTimeChanged;
        public event Action<BoostType> OnAdded;
        public event Action<BoostType> OnEnded;

        public FreeBoostActiveManager(ICarServices services)
        {
            Services = services;
        }

        private List<ActiveFreeBoost> Active
        {
            get
            {
                var gameState = Services.GameStateService.GameState;
                return gameState == null ? null : gameState.activeFreeBoosts;
            }
        }

        public bool IsActive(BoostType boostType)
        {
            var active = Find(boostType);
            return active != null && TimeLeft(active) > 0;
        }

        public void Add(BoostType boostType, long duration)
        {
            // Without a game state there is nowhere to store a boost. A zero or negative duration
            // is ignored, and in both cases no event fires.
            if (Active == null || duration <= 0)
            {
                return;
            }

            var active = Find(boostType);
            // Extending the duration keeps the original start. Example: a boost started at 100
            // with duration 60 gets 30 more at time 130; its duration becomes 90, so it now ends
            // at 190 instead of 160.
            if (active != null && TimeLeft(active) > 0)
            {
                active.duration += duration;
            }
            else
            {
                // An expired entry of the same type is replaced, so as long as only Add fills the
                // list it holds one entry per type.
                if (active != null)
                {
                    Active.Remove(active);
                }
                Active.Add(new ActiveFreeBoost { type = boostType, startTime = Services.TimeService.Time, duration = duration });
            }
            Services.GameStateService.Save();
            if (OnAdded != null) OnAdded(boostType);
            // Find cannot miss here, because the entry was just extended or added.
            if (OnTimeChanged != null) OnTimeChanged(boostType, TimeLeft(Find(boostType)));
        }

        public void Update(float deltaTime)
        {
            tickTime -= deltaTime;
            // When the list is empty, tickTime keeps falling below zero without being reset. The
            // first frame that has a boost therefore scans immediately.
            if (tickTime > 0 || Active == null || Active.Count == 0)
            {
                return;
            }
            tickTime = TickInterval;

            var active = Active;
            // Walks backwards so that RemoveAt does not shift the entries still to be visited.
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
                // The boost is removed and saved before OnEnded fires, so a listener already sees
                // the list without it.
                Services.GameStateService.Save();
                if (OnEnded != null) OnEnded(boost.type);
            }
        }

        private ActiveFreeBoost Find(BoostType boostType)
        {
            var active = Active;
            if (active == null) return null;
            for (int i = 0; i < active.Count; i++)
            {
                if (active[i].type == boostType) return active[i];
            }
            return null;
        }

        private long TimeLeft(ActiveFreeBoost active)
        {
            // Example: start 100, duration 60, now 170 gives -10, clamped to 0, so an entry past
            // its end counts as inactive.
            return Math.Max(0, active.startTime + active.duration - Services.TimeService.Time);
        }
    }
}
