/*
 * Main board sound queue with car-out and match-3 clips that climb in pitch. Some sounds wait in
 * delayedSounds with their own countdown and move to the shared queue when it runs out. The base
 * then plays queued names 0.125 apart. Refresh resets both climbing counters.
 */
using System;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public class MainSoundQueuePlayer : AbstractSoundQueuePlayer<MainSoundQueuePlayer>, IMainSoundQueuePlayer
    {
        public const int maxMatchSoundCount = 9;
        public const int maxCarOutSoundCount = 9;

        public readonly List<DelayedSound> delayedSounds = new List<DelayedSound>();

        public int carOutCount;
        public int matchCount;

        public void Refresh()
        {
            carOutCount = 0;
            matchCount = 0;
        }

        public override void Update(float deltaTime)
        {
            // Walks backward so that RemoveAt does not skip the next entry.
            for (var i = delayedSounds.Count - 1; i >= 0; i--)
            {
                var delayedSound = delayedSounds[i];
                delayedSound.delay -= deltaTime;

                // Moved only after the delay drops below zero; the sound then still waits its turn
                // in the queue.
                if (delayedSound.delay < 0)
                {
                    queue.Enqueue(delayedSound.sound);
                    delayedSounds.RemoveAt(i);
                }
            }

            base.Update(deltaTime);
        }

        public void CarIn()
        {
            queue.Enqueue("car_in");
        }

        public void CarOut()
        {
            // Counts 1 to 9, then stays at car_out9 until Refresh.
            carOutCount = Math.Min(++ carOutCount, maxCarOutSoundCount);
            delayedSounds.Add(new DelayedSound(0.1f, "car_out" + carOutCount));
        }

        public void Match(int count)
        {
            // Any count other than 3 or 4, larger ones included, plays match5.
            if (count == 3)
            {
                // Successive 3-matches play match3_1 up to match3_9, then repeat match3_9 until
                // Refresh.
                matchCount = Math.Min(++ matchCount, maxMatchSoundCount);
                queue.Enqueue("match3_" + matchCount);
            }
            else if (count == 4)
            {
                queue.Enqueue("match4");
            }
            else
            {
                queue.Enqueue("match5");
            }
        }

        public void Points(float delay)
        {
            delayedSounds.Add(new DelayedSound(delay, "points"));
        }

        public void SpecialPoints(float delay)
        {
            delayedSounds.Add(new DelayedSound(delay, "points_special"));
        }

        protected override float Delay()
        {
            return 0.125f;
        }

        protected override void OnDestroy()
        {
            Refresh();
            delayedSounds.Clear();
            base.OnDestroy();
        }
    }

    /// <summary>
    /// Mutable pair of remaining delay and sound name. Update decrements it in place.
    /// </summary>
    public class DelayedSound
    {
        public float delay;
        public string sound;

        public DelayedSound(float delay, string sound)
        {
            this.delay = delay;
            this.sound = sound;
        }
    }
}
