/*
 * Tween whose progress comes from an AnimationCurve: Evaluate samples the curve at elapsed time
 * divided by duration, so SetCurve must be called before the first Update.
 */
using UnityEngine;

namespace Welnevan.Controller.Services.TweenService
{
    public class CurveTween : Tween<CurveTween>
    {
        private AnimationCurve curve;

        public CurveTween SetCurve(AnimationCurve value)
        {
            curve = value;
            return this;
        }

        protected override float Evaluate()
        {
            return curve.Evaluate(this.time / this.duration);
        }

        protected override void OnDestroy()
        {
            curve = null;
            base.OnDestroy();
        }
    }
}
