/*
 * Shared base for value tweens that drive one or two numbers on a GameObject through an
 * ITweenAccessor. Calls are chained: Setup picks the target, accessor, channel code and duration;
 * From sets the start values and how many are animated; To sets the end values; and Back asks for
 * one reversed replay. Each Update advances time, lets the subclass's Evaluate turn progress into
 * an eased factor, interpolates into bufferValues and writes them through the accessor. On
 * reaching the duration it writes the exact end values. The generic parameter gives each subclass
 * its own Pool<T> base.
 */
using System;
using Welnevan.Controller.Utils.Pool;
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
    public abstract class Tween<T> : Pool<T>, ITween where T : Tween<T>, new()
    {
        /// <summary>
        /// At most two values are animated, and all three arrays are sized by this limit.
        /// </summary>
        private const int attribtuesLimit = 2;
        protected readonly float[] startValues = new float[attribtuesLimit];
        protected readonly float[] endValues = new float[attribtuesLimit];

        /// <summary>
        /// Scratch array for interpolated values, also used as temporary storage when Back swaps
        /// start and end.
        /// </summary>
        protected readonly float[] bufferValues = new float[attribtuesLimit];

        public Action<ITween> OnComplete { get; set; }
        public Action<float> OnUpdate { get; set; }
        protected float time;
        private int valuesCount;
        private GameObject target;
        private ITweenAccessor accessor;
        private int type;
        protected float duration;
        private bool back;

        public ITween Setup(GameObject Target, ITweenAccessor Accessor, int Type, float Duration)
        {
            this.target = Target;
            this.accessor = Accessor;
            this.type = Type;
            this.duration = Duration;
            return this;
        }

        public ITween From(float firstValue, float secondValue)
        {
            valuesCount = 2;
            startValues[0] = firstValue;
            startValues[1] = secondValue;
            return this;
        }

        /// <summary>
        /// From sets valuesCount, so it must be called for every tween; To only fills the end slots
        /// and does not change the count.
        /// </summary>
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
            back = true;
            return this;
        }

        public ITween SetOnUpdate(Action<float> onUpdate)
        {
            this.OnUpdate = onUpdate;
            return this;
        }

        public ITween SetOnComplete(Action<ITween> onComplete)
        {
            this.OnComplete = onComplete;
            return this;
        }

        public bool IsComplete()
        {
            // A zero duration is complete on the first Update, so Evaluate never divides by it.
            return time >= duration;
        }

        protected abstract float Evaluate();

        public void Update(float deltaTime)
        {
            time += deltaTime;
            if (IsComplete())
            {
                // End values are written exactly, so the last frame lands on the target even when
                // the eased factor misses it.
                for (int i = 0; i < valuesCount; i++) accessor.SetValues(target, type, endValues);
                if (back)
                {
                    // Resetting time to 0 makes IsComplete false again, so the service keeps the
                    // tween, and it plays from the old end back to the old start. Clearing back
                    // afterwards allows only one reversal.
                    RestartAndSwapValues();
                }

                back = false;
                if (OnUpdate != null) OnUpdate.Invoke(deltaTime);
            }
            else
            {
                EaseAndSetValues(deltaTime);
            }
        }

        protected override void OnDestroy()
        {
            OnComplete = null;
            OnUpdate = null;
            time = 0f;
            valuesCount = 0;
            target = null;
            accessor = null;
            type = 0;
            duration = 0;
            back = false;
        }

        private void EaseAndSetValues(float deltaTime)
        {
            var val = Evaluate();
            for (int i = 0; i < valuesCount; i++)
            {
                // Blends start and end linearly by the eased factor: start 1, end 3 and factor 0.5
                // give 2, and a factor below 0 or above 1 overshoots.
                bufferValues[i] = startValues[i] + val * (endValues[i] - startValues[i]);
            }

            accessor.SetValues(target, type, bufferValues);
            if (OnUpdate != null) OnUpdate.Invoke(deltaTime);
        }

        private void RestartAndSwapValues()
        {
            time = 0f;
            for (int i = 0; i < valuesCount; i++)
            {
                bufferValues[i] = startValues[i];
            }

            for (int i = 0; i < valuesCount; i++)
            {
                startValues[i] = endValues[i];
                endValues[i] = bufferValues[i];
            }
        }
    }
}
