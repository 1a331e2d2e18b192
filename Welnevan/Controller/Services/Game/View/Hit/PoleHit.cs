/*
 * Plays a pole's exit when it is hit. The finish animation is given FinishDuration seconds, then
 * the pole's object is hidden and a pooled sparkle plays at its place. When the sparkle ends, the
 * field leaves the board model and the hit's callback runs. Destroy removes a pending finish delay
 * and disposes a spawned sparkle.
 */
using System;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// Hit of a pole once all the poles of the board are active (PoleBehaviour): it plays its finish animation,
    /// then leaves the board in a sparkle.
    /// </summary>
    public class PoleHit : IHit
    {
        /// <summary>
        /// Seconds the finish animation is given before the sparkle; the delay tween, not the
        /// animation itself, triggers the next step.
        /// </summary>
        public const float FinishDuration = 0.55f;

        protected readonly IBoardView View;

        /// <summary>
        /// View and FieldView are protected so subclasses such as ChangeablePoleHit share them,
        /// while the callback and tweens stay private.
        /// </summary>
        protected IFieldView FieldView;
        private Action OnDone;
        private ITween finishTween;
        private SparkleAnimator sparkleAnimator;

        public PoleHit(IBoardView view)
        {
            View = view;
        }

        public void Init(IFieldView fieldView)
        {
            FieldView = fieldView;
        }

        public void Execute(Action onComplete, int participantsCount, HitType type)
        {
            OnDone = onComplete;
            // Drops a finish delay left by an earlier Execute, so a repeated hit starts only one
            // sparkle.
            RemoveTween();
            FieldView.Model.ReplaceAnimation(AnimationHashes.FIELD_FINISH);
            finishTween = View.TweenService.Delay(FinishDuration, OnFinishAnimationCompleted);
        }

        public void Destroy()
        {
            RemoveTween();
            if (sparkleAnimator != null)
            {
                sparkleAnimator.Dispose();
            }
        }

        private void OnFinishAnimationCompleted(ITween tw)
        {
            finishTween = null;
            sparkleAnimator = Pool<SparkleAnimator>.Create().SpawnDefault(View, FieldView.GO.transform.position, OnSparkleDone);
            // The pole is hidden while the sparkle plays, but its field stays in the model until
            // OnSparkleDone.
            FieldView.GO.SetActive(false);
        }

        private void OnSparkleDone()
        {
            // The field is removed before OnDone runs, so the board no longer holds it when the
            // caller is told the hit is done.
            View.Model.DestroyField(FieldView.Model);
            OnDone();
        }

        private void RemoveTween()
        {
            if (finishTween != null)
            {
                View.TweenService.Remove(finishTween);
            }
            finishTween = null;
        }
    }
}
