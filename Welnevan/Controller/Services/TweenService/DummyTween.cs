/*
 * Tween that moves nothing and only measures time. Update adds deltaTime and forwards it to
 * OnUpdate, and IsComplete reports true once time reaches a positive duration. OnComplete is set
 * directly through its property, because the chained setup methods, SetOnComplete included, throw
 * NotSupportedException.
 */
using System;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.TweenService
{
    public class DummyTween : Pool<DummyTween>, ITween
    {
        public Action<ITween> OnComplete { get; set; }
        public Action<float> OnUpdate { get; set; }
        protected float time = 0;
        protected float duration = 0;

        public DummyTween SetDuration(float value)
        {
            duration = value;
            return this;
        }

        public void Update(float deltaTime)
        {
            time += deltaTime;
            if (OnUpdate != null) OnUpdate.Invoke(deltaTime);
        }

        /// <summary>
        /// A duration of zero or less never completes, so such a tween keeps calling OnUpdate until
        /// it is removed.
        /// </summary>
        public bool IsComplete()
        {
            return duration > 0 && time >= duration;
        }

        public ITween SetOnUpdate(Action<float> onUpdate)
        {
            this.OnUpdate = onUpdate;
            return this;
        }

        /// <summary>
        /// Clears the callbacks and resets time and duration, so no earlier timing or handler
        /// carries over.
        /// </summary>
        protected override void OnDestroy()
        {
            OnUpdate = null;
            OnComplete = null;
            time = 0;
            duration = 0;
        }

        public ITween Setup(UnityEngine.GameObject target, ITweenAccessor accessor, int type, float duration)
        {
            throw new NotSupportedException();
        }

        public ITween SetOnComplete(Action<ITween> onComplete)
        {
            throw new NotSupportedException();
        }

        public ITween Back()
        {
            throw new NotSupportedException();
        }

        public ITween From(float value)
        {
            throw new NotSupportedException();
        }

        public ITween From(float firstValue, float secondValue)
        {
            throw new NotSupportedException();
        }

        public ITween To(float value)
        {
            throw new NotSupportedException();
        }

        public ITween To(float firstValue, float secondValue)
        {
            throw new NotSupportedException();
        }
    }
}
