/*
 * Queued bounce sounds that step through karet_1 to karet_4 and then wrap, played 0.05 apart.
 * Refresh restarts the cycle at karet_1.
 */
namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public class BounceSoundQueuePlayer : AbstractSoundQueuePlayer<BounceSoundQueuePlayer>, IBounceSoundQueuePlayer
    {
        public int count;

        public void Refresh()
        {
            count = 0;
        }

        public void Bounce()
        {
            // Uses pre-increment, so five bounces after a refresh queue 1, 2, 3, 4, 1.
            queue.Enqueue("karet_" + ++ count);

            if (count == 4)
            {
                count = 0;
            }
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
