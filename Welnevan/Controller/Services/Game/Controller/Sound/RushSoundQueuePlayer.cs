/*
 * Queued rush sounds that climb from nab_1 to nab_16 and then stay at nab_16, played 0.05 apart.
 * Refresh restarts the climb.
 */
using Welnevan.Controller.Services.AudioService;
using System;
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public class RushSoundQueuePlayer : AbstractSoundQueuePlayer<RushSoundQueuePlayer>, IRushSoundQueuePlayer
    {
        public int count;

        public void Refresh()
        {
            count = 0;
        }

        public void Rush()
        {
            // Example: the 17th Rush call after a refresh still queues nab_16.
            count = Math.Min(++ count, 16);
            queue.Enqueue("nab_" + count);
        }

        protected override float Delay()
        {
            return 0.05f;
        }

        protected override void OnDestroy()
        {
            count = 0;
            base.OnDestroy();
        }
    }
}
