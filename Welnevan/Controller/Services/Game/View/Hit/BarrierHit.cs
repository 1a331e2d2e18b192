using System;
using Welnevan.Controller.Services.TweenService;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// Hit of the head of a barrier when the barrier opens (BarrierBehaviour): it bounces, then leaves the board;
    /// the behaviour takes away the rest of the barrier.
    /// </summary>
    public class BarrierHit : IHit
    {
        private readonly IBoardView View;

        private IFieldView FieldView;
        private Action OnDone;
        private ITween bounceTween;

        public BarrierHit(IBoardView view)
        {
            View = view;
        }

        public void Init(IFieldView fieldView)
        {
            FieldView = fieldView;
        }

        /// <summary>
        /// A repeated Execute restarts the bounce and keeps only the latest onComplete.
        /// </summary>
        public void Execute(Action onComplete, int participantsCount, HitType type)
        {
            OnDone = onComplete;
            RemoveTween();
            bounceTween = View.TweenService.BounceBarrier(FieldView.GO, OnBounceFinished);
        }

        public void Destroy()
        {
            RemoveTween();
        }

        private void OnBounceFinished(ITween tw)
        {
            // Cleared first, so a Destroy set off by DestroyField does not remove a finished
            // tween.
            bounceTween = null;
            View.Model.DestroyField(FieldView.Model);
            // The field is gone from the board before the hit reports done.
            OnDone();
        }

        private void RemoveTween()
        {
            if (bounceTween != null)
            {
                View.TweenService.Remove(bounceTween);
            }
            bounceTween = null;
        }
    }
}
