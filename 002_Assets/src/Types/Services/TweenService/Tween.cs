/*
 * Abstract base for a tween that drives one or two float attributes of a GameObject through an
 * ITweenAccessor, with the easing curve supplied by subclasses through Evaluate. A tween is
 * configured by chaining Setup, From, To and the optional Back and callbacks, then advanced by
 * repeated Update calls with frame time. While running, each value is interpolated between start
 * and end by the eased factor. Once the accumulated time reaches duration the end values are
 * applied, and a Back tween restarts once with start and end swapped.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
    public abstract class Tween : ITween
    {
        /// <summary>
        /// Fixed capacity of the value arrays; From decides how many of the slots are used.
        /// </summary>
        private const int attribtuesLimit = 2;
        protected readonly float[] startValues = new float[attribtuesLimit];
        protected readonly float[] endValues = new float[attribtuesLimit];
        protected readonly float[] bufferValues = new float[attribtuesLimit];

        protected float time;
        private int valuesCount;
        private GameObject target;
        private ITweenAccessor accessor;
        private int type;
        protected float duration;
        private bool back;

        public Action OnComplete { get; set; }

        public Action<float> OnUpdate { get; set; }

        public ITween Setup(GameObject Target, ITweenAccessor Accessor, int Type, float Duration)
        {
            target = Target;
            accessor = Accessor;
            type = Type;
            duration = Duration;
            return this;
        }

        public ITween From(float firstValue, float secondValue)
        {
            // Only From sets valuesCount, so it must be called for any value to move; To(a, b)
            // after From(x) uses just the first end value.
            valuesCount = 2;
            startValues[0] = firstValue;
            startValues[1] = secondValue;
            return this;
        }

        public ITween From(float value)
        {
            valuesCount = 1;
            startValues[0] = value;
            return this;
        }

        public ITween To(float firstValue, float secondValue)
        {
            endValues[0] = firstValue;
            endValues[1] = secondValue;
            return this;
        }

        public ITween To(float value)
        {
            endValues[0] = value;
            return this;
        }

        public ITween Back()
        {
            // Update clears the flag after the first reversal, so the tween goes out and back once
            // rather than looping.
            back = true;
            return this;
        }

        public ITween SetOnUpdate(Action<float> onUpdate)
        {
            OnUpdate = onUpdate;
            return this;
        }

        public ITween SetOnComplete(Action onComplete)
        {
            OnComplete = onComplete;
            return this;
        }

        public bool IsComplete()
        {
            // IsComplete stays true on later Update calls, which apply the end values again each
            // time.
            return time >= duration;
        }

        public void Update(float deltaTime)
        {
            time += deltaTime;

            if (IsComplete())
            {
                for (int i = 0; i < valuesCount; i = i + 1)
                {
                    accessor.SetValues(target, type, endValues);
                }
                // Swapping after the end values are applied makes the return trip start exactly
                // where the first trip ended.
                if (back)
                {
                    RestartAndSwapValues();
                }
                back = false;
            }
            else
            {
                EaseAndSetValues(deltaTime);
            }
        }

        private void EaseAndSetValues(float deltaTime)
        {
            float factor = Evaluate();
            for (int i = 0; i < valuesCount; i = i + 1)
            {
                // Linear blend by the eased factor, e.g. start 0, end 10 and factor 0.25 give 2.5;
                // a factor outside 0..1 goes past the range.
                bufferValues[i] = startValues[i] + factor * (endValues[i] - startValues[i]);
            }

            accessor.SetValues(target, type, bufferValues);

            if (OnUpdate != null)
            {
                // OnUpdate receives the frame's delta time, not the eased value, and is not called
                // on the frame that completes the tween.
                OnUpdate(deltaTime);
            }
        }

        private void RestartAndSwapValues()
        {
            time = 0f;

            for (int i = 0; i < valuesCount; i = i + 1)
            {
                // Start values are copied into the buffer first, so they survive being overwritten
                // by the end values in the next loop.
                bufferValues[i] = startValues[i];
            }

            for (int i = 0; i < valuesCount; i = i + 1)
            {
                startValues[i] = endValues[i];
                endValues[i] = bufferValues[i];
            }
        }

        /// <summary>
        /// Easing factor for the current moment: 0 yields the start values and 1 yields the end
        /// values.
        /// </summary>
        protected abstract float Evaluate();
    }
}
