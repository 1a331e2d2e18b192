/*
 * Tween whose progress comes from an easing function: Evaluate passes elapsed time divided by
 * duration, from 0 to 1, to the function set by SetEase, which must be set before the first
 * Update.
 */
using System;

namespace Welnevan.Controller.Services.TweenService
{
    public class EaseTween : Tween<EaseTween>
    {
        private Func<float, float> ease;

        public EaseTween SetEase(Func<float, float> value)
        {
            this.ease = value;
            return this;
        }

        protected override float Evaluate()
        {
            return ease.Invoke(this.time / this.duration);
        }

        protected override void OnDestroy()
        {
            ease = null;
            base.OnDestroy();
        }
    }
}
