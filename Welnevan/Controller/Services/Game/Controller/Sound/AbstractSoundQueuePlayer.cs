/*
 * Pooled base that plays queued sound names in order, one per Delay() interval. Update counts the
 * cooldown down. When it has run out and the queue is not empty, it plays the oldest name and
 * restarts the cooldown. A burst of enqueued sounds is therefore spread out over time rather than
 * played together.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.Game.Controller.Sound
{
    public abstract class AbstractSoundQueuePlayer<T> : Pool<T> where T : AbstractSoundQueuePlayer<T>, new()
    {
        public IBoardView View;
        public readonly Queue<string> queue = new Queue<string>();
        public float queueDelay;

        protected abstract float Delay();

        public T Init(IBoardView view)
        {
            View = view;
            return (T) this;
        }

        /// <summary>
        /// Virtual so that a subclass can fill the queue before the base plays from it.
        /// </summary>
        public virtual void Update(float deltaTime)
        {
            if (queueDelay >= 0)
            {
                queueDelay -= deltaTime;
            }

            if (queueDelay <= 0 && queue.Count > 0)
            {
                View.AudioService.Play(queue.Dequeue());
                queueDelay = Delay();
            }
        }

        protected override void OnDestroy()
        {
            queueDelay = 0;
            View = null;
            queue.Clear();
        }
    }
}
