using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.TweenService;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// A smog cloud run over by a roller: the cloud shrinks away with its sound and leaves the board, then
    /// <see cref="Complete"/> tells the roller it may go on. The type says whether the hit was scored.
    /// </summary>
    public class SmogHitAction : IHitAction
    {
        private readonly IBoardView View;
        private readonly Action OnComplete;

        public HitType Type { get; private set; }

        public SmogHitAction(IBoardView view, Action onComplete, HitType type)
        {
            View = view;
            OnComplete = onComplete;
            Type = type;
        }

        public void Execute(IFieldModel model, IFieldView view)
        {
            View.Model.SoundController.SmogPlayer.Play();
            // The field is destroyed only in the shrink tween's callback. The roller is therefore
            // released only after the cloud has gone from the board.
            View.TweenService.ScaleDownCar(view.GO, delegate(ITween tw)
            {
                View.Model.DestroyField(model);
                Complete();
            });
        }

        public void Complete()
        {
            // OnComplete may be null. The hit then ends without notifying anyone.
            if (OnComplete != null)
            {
                OnComplete();
            }
        }
    }
}
