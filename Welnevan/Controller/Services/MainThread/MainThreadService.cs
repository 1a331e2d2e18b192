/*
 * Runs callbacks queued from other threads on the thread that calls Update, in batches roughly
 * every 0.1 seconds of accumulated delta time. Each batch drains the shared queue into a stack and
 * pops until it is empty.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using UnityEngine;

namespace Welnevan.Controller.Services.MainThread
{
    public class MainThreadService : IMainThreadService, Updatable
    {
        public IThreadSafeQueue Queue { get; set; }

        public const float updateInterval = 0.1f;

        private float nextUpdateTime;

        public MainThreadService()
        {
            Queue = new ThreadSafeQueue();
            nextUpdateTime = updateInterval;
        }

        public void Update(float deltatime)
        {
            nextUpdateTime -= deltatime;

            // The test is strictly less than zero: with 0.016 s frames the countdown drops below
            // zero on the seventh frame. The timer is reset rather than reduced by the interval,
            // so a long frame triggers at most one batch.
            if (nextUpdateTime < 0)
            {
                ProcessRequests();
                nextUpdateTime = updateInterval;
            }
        }

        private void ProcessRequests()
        {
            var stack = Queue.Deuque();

            while (stack.Count > 0)
            {
                try
                {
                    // An exception from a callback propagates out of Update, and callbacks still
                    // on the stack wait for a later batch.
                    stack.Pop()();
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
