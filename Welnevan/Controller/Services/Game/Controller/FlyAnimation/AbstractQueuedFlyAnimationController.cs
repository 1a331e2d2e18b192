/*
 * Spaces out target fly animations for subclasses. Each Animate call queues a board point, and a
 * per-frame update hands one point to DoAnimate every 0.2 s. The first call while idle raises the
 * view locker and starts the update. When the queue is found empty, the locker is lowered and the
 * update removed, so the locker stays up for the whole burst.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public abstract class AbstractQueuedFlyAnimationController : AbstractFlyAnimationController
    {
        public const float offset = 0.2f;

        public readonly Queue<Point> Positions = new Queue<Point>();

        public ITween updateTween;
        /// <summary>
        /// Countdown to the next dequeue; its start value of 0 means the first point of the first
        /// burst is animated on the first update.
        /// </summary>
        public float time;

        protected AbstractQueuedFlyAnimationController(IBoardView view, IBoardModel model) : base(view, model)
        {
        }

        public override void Destroy()
        {
            base.Destroy();
            Positions.Clear();
            ClearTween();
        }

        public override void Animate(Point position)
        {
            // Only the first call of a burst starts the update and raises the locker, so the
            // single Decrease in Update balances it.
            if (updateTween == null)
            {
                View.Locker.Increase("AbstractQueuedFlyAnimationController:Animate");
                updateTween = View.TweenService.DummyUpdate(-1, Update);
            }

            Positions.Enqueue(position);
        }

        private void Update(float deltaTime)
        {
            // Example: three points queued together animate at about 0, 0.2 and 0.4 s, and the
            // next update finds the queue empty and ends the burst. time keeps the 0.2 set on the
            // last dequeue, so the next burst starts with that wait.
            if (Positions.Count == 0)
            {
                View.Locker.Decrease("AbstractQueuedFlyAnimationController:Update");
                ClearTween();
                return;
            }

            time -= deltaTime;
            if (time <= 0)
            {
                time = offset;
                DoAnimate(Positions.Dequeue());
            }
        }

        private void ClearTween()
        {
            View.TweenService.Remove(updateTween);
            updateTween = null;
        }

        protected abstract void DoAnimate(Point position);
    }
}
