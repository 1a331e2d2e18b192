/*
 * Gives the level editor a megaboost service with no settings, coins or saved progress. An event
 * exists only after Set is called on Manager, and it counts its Time down on its own. A boost
 * counts as mega while ActiveManager holds time for its type. GetMegaboost returns the event only
 * when both hold, so Buy, or another Add for that boost type, is needed before any megaboost
 * shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welnevan.Controller.Services.FreeBoostService;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.MegaBoostService
{
    /// <summary>
    /// The level editor's megaboost: the editor runs no megaboost event (no contest comes from a server, nothing is
    /// bought), so a boost is mega only while it was added to the active manager, for the time given.
    /// </summary>
    public class EditorMegaBoostService : IMegaBoostService
    {
        private readonly EditorManager manager = new EditorManager();
        private readonly EditorActiveManager activeManager = new EditorActiveManager();

        public ITimedEventManager<Megaboost> Manager
        {
            get { return manager; }
        }

        public IFreeBoostPlayer Player
        {
            get { return manager; }
        }

        public IFreeBoostActiveManager ActiveManager
        {
            get { return activeManager; }
        }

        public void Update(float deltaTime)
        {
            manager.Update(deltaTime);
            activeManager.Update(deltaTime);
        }

        /// <summary>
        /// The editor keeps no megaboost progress and runs no activator, so this and the two hooks
        /// below have nothing to do.
        /// </summary>
        public void Refresh()
        {
        }

        public Megaboost GetMegaboost()
        {
            var contest = manager.Contest;
            // A contest set on the manager is hidden until its boost type has been added to the
            // active manager.
            return contest != null && activeManager.IsActive(contest.boostType) ? contest : null;
        }

        public void Buy(Megaboost megaboost)
        {
            if (megaboost != null)
            {
                // No coins are charged: in the editor, buying only adds extensionTime to that
                // boost's remaining time.
                activeManager.Add(megaboost.boostType, megaboost.extensionTime);
            }
        }

        public void OnProposeShowed()
        {
        }

        public void OnIntro()
        {
        }

        /// <summary>The event set by Set, if any; it plays no free boost level (the editor has no map).</summary>
        private class EditorManager : ITimedEventManager<Megaboost>, IFreeBoostPlayer
        {
            public event Action<Megaboost> OnChanged;
            public event Action<long> OnTimeChanged;

            public Megaboost Contest { get; private set; }

            public long Time { get; private set; }

            public void Update(float deltaTime)
            {
                // Once Time reaches zero the countdown stops and OnTimeChanged is no longer
                // raised, but Contest stays set.
                if (Contest == null || Time <= 0)
                {
                    return;
                }
                // deltaTime in seconds becomes whole milliseconds, truncated: 0.0167 s takes off
                // 16; the result never goes below zero.
                Time = Math.Max(0, Time - (long)(deltaTime * 1000));
                if (OnTimeChanged != null)
                {
                    OnTimeChanged(Time);
                }
            }

            public void Set(Megaboost timedEvent)
            {
                Contest = timedEvent;
                // The event's run time is taken from extensionTime, since the editor has no
                // server-given duration.
                Time = timedEvent != null ? timedEvent.extensionTime : 0;
                if (OnChanged != null)
                {
                    OnChanged(timedEvent);
                }
            }

            public int ReturnContestIdIfExists()
            {
                // -1 stands for no contest.
                return Contest != null ? Contest.Id : -1;
            }

            public long ReturnTimeIfExists()
            {
                return Contest != null ? Time : 0;
            }

            public void PlayNext()
            {
            }
        }

        /// <summary>The boosts made mega, each for its time in milliseconds.</summary>
        private class EditorActiveManager : IFreeBoostActiveManager
        {
            private readonly Dictionary<BoostType, long> active = new Dictionary<BoostType, long>();

            public event Action<BoostType, long> OnTimeChanged;
            public event Action<BoostType> OnAdded;
            public event Action<BoostType> OnEnded;

            public bool IsActive(BoostType boostType)
            {
                return active.ContainsKey(boostType);
            }

            public void Add(BoostType boostType, long duration)
            {
                long left;
                active.TryGetValue(boostType, out left);
                // A missing key reads as 0, so time adds up: a boost with 500 ms left given 3000
                // more has 3500.
                active[boostType] = left + duration;
                if (OnAdded != null)
                {
                    OnAdded(boostType);
                }
            }

            public void Update(float deltaTime)
            {
                // The keys are copied first because the loop writes and removes entries, which is
                // not allowed while enumerating the dictionary itself.
                foreach (var boostType in active.Keys.ToList())
                {
                    // With 10 ms left and a frame of 0.02 s, this gives -10, so the boost is
                    // removed and reported ended in the same frame.
                    var left = active[boostType] - (long)(deltaTime * 1000);
                    if (left > 0)
                    {
                        active[boostType] = left;
                        if (OnTimeChanged != null)
                        {
                            OnTimeChanged(boostType, left);
                        }
                        continue;
                    }
                    active.Remove(boostType);
                    if (OnEnded != null)
                    {
                        OnEnded(boostType);
                    }
                }
            }
        }
    }
}
