/*
 * Plays a smog cloud's exit when it is hit: the smog sound plays, the cloud's object scales down,
 * and when that tween ends the field is removed from the board model and the hit's callback runs.
 * No sparkle follows, so Destroy has only the scale tween to cancel.
 */
using System;
using Welnevan.Controller.Services.TweenService;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// Hit of a smog cloud (SmogBehaviour.Escape): the cloud shrinks away with its sound and leaves the board.
    /// </summary>
    public class SmogHit : IHit
    {
        private readonly IBoardView View;

        private IFieldView FieldView;
        private Action OnDone;
        private ITween scaleDownTween;

        public SmogHit(IBoardView view)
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
            // Removes a tween left by an earlier Execute, so only one scale-down can finish and
            // call OnDone.
            RemoveTween();
            View.Model.SoundController.SmogPlayer.Play();
            scaleDownTween = View.TweenService.ScaleDownCar(FieldView.GO, OnScaleFinished);
        }

        public void Destroy()
        {
            RemoveTween();
        }

        private void OnScaleFinished(ITween tw)
        {
            scaleDownTween = null;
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
