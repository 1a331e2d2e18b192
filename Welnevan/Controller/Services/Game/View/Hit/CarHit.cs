using System;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// Hit of a car that leaves the board (a match, the clean boost): it shrinks away, a sparkle stays
    /// at its place, then the field is gone from the board and the hit is done.
    /// </summary>
    public class CarHit : IHit
    {
        private readonly IBoardView View;

        private IFieldView FieldView;
        private Action OnDone;
        private ITween scaleDownTween;
        private SparkleAnimator sparkleAnimator;

        public CarHit(IBoardView view)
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
            // A repeated Execute restarts the shrink.
            RemoveTween();
            scaleDownTween = View.TweenService.ScaleDownCar(FieldView.GO, OnScaleFinished);
        }

        public void Destroy()
        {
            RemoveTween();
            if (sparkleAnimator != null)
            {
                sparkleAnimator.Dispose();
            }
        }

        private void OnScaleFinished(ITween tw)
        {
            scaleDownTween = null;
            // The sparkle takes the object's position before the object is hidden. The object
            // itself goes to the pool in FieldView.Destroy.
            sparkleAnimator = Pool<SparkleAnimator>.Create().SpawnDefault(View, FieldView.GO.transform.position, OnSparkleDone);
            FieldView.GO.SetActive(false);
        }

        private void OnSparkleDone()
        {
            // The field is removed from the board before the hit reports done.
            View.Model.DestroyField(FieldView.Model);
            OnDone();
        }

        private void RemoveTween()
        {
            if (scaleDownTween != null)
            {
                View.TweenService.Remove(scaleDownTween);
            }
            scaleDownTween = null;
        }
    }
}
