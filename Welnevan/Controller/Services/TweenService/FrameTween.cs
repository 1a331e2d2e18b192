/*
 * Tween that counts frames instead of seconds. SetDuration stores a whole frame count, each Update
 * lowers it by one whatever the deltaTime, and the tween is complete once the count reaches zero
 * or below. Only OnComplete is supported, set through its property, since the chained setup
 * methods throw NotSupportedException.
 */
using System;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.TweenService
{
    public class FrameTween : Pool<FrameTween>, ITween
    {
        public Action<ITween> OnComplete { get; set; }
        public Action<float> OnUpdate { get; set; }
        public int time = 0;
 
        public FrameTween SetDuration(float value)
        {
            // The cast drops any fraction, so 2.9 becomes 2.
            time = (int)value;
            return this;
        }
 
        public void Update(float deltaTime)
        {
            time--;
        }
 
        /// <summary>
        /// A count of 0 still needs one Update, because TweenService checks completion only after
        /// updating; the count then drops to -1 and the tween completes.
        /// </summary>
        public bool IsComplete()
        {
            return time <= 0;
        }
 
        protected override void OnDestroy()
        {
            OnUpdate = null;
            OnComplete = null;
            time = 0;
        }

        public ITween SetOnUpdate(Action<float> onUpdate)
        {
            throw new System.NotSupportedException();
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
