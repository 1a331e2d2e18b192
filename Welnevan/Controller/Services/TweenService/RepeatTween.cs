/*
 * Tween that fires OnUpdate each time a fixed period of Update time passes and finishes after a
 * set number of periods. Setup gives the count and the period. Each elapsed period resets time to
 * 0 and lowers count by one, and IsComplete reports true once count is exactly 0. OnComplete is
 * set through its property, because the other chained setup methods throw NotSupportedException.
 */
using System;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.TweenService
{
    public class RepeatTween : Pool<RepeatTween>, ITween
    {
        public Action<ITween> OnComplete { get; set; }
        public Action<float> OnUpdate { get; set; }
        public int count = 0;
        public float duration = 0;
        public float time = 0;
 
        public RepeatTween Setup(int count, float duration)
        {
            this.count = count;
            this.duration = duration;
            return this;
        }
 
        public void Update(float deltaTime)
        {
            time += deltaTime;
            // A single large deltaTime still counts as just one period, since time is reset to 0
            // rather than reduced by duration.
            if (time >= duration)
            {
                count--;
                time = 0;
                // time has just been reset, so the callback always receives 0.
                if (OnUpdate != null) OnUpdate.Invoke(time);
            }
        }
 
        /// <summary>
        /// Only an exact 0 counts as done, so a count that starts negative or goes below zero never
        /// completes.
        /// </summary>
        public bool IsComplete()
        {
            return count == 0;
        }

        public ITween SetOnUpdate(Action<float> onUpdate)
        {
            this.OnUpdate = onUpdate;
            return this;
        }

        protected override void OnDestroy()
        {
            OnUpdate = null;
            OnComplete = null;
            duration = 0;
            count = 0;
        }

        public ITween Setup(UnityEngine.GameObject target, ITweenAccessor accessor, int type, float duration)
        {
            throw new System.NotSupportedException();
        }

        public ITween SetOnComplete(Action<ITween> onComplete)
        {
            throw new System.NotSupportedException();
        }

        public ITween Back()
        {
            throw new System.NotSupportedException();
        }

        public ITween From(float value)
        {
            throw new System.NotSupportedException();
        }

        public ITween From(float firstValue, float secondValue)
        {
            throw new System.NotSupportedException();
        }

        public ITween To(float value)
        {
            throw new System.NotSupportedException();
        }

        public ITween To(float firstValue, float secondValue)
        {
            throw new System.NotSupportedException();
        }
    }
}
