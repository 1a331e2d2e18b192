using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils.Pool;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.View.Hit
{
    /// <summary>
    /// A car run over by a roller (RollerMoveStrategy): it plays its roller hit, shrinks away, leaves a sparkle
    /// and is gone from the board; then <see cref="Complete"/> tells the strategy. One action serves every car a
    /// roller hits, so each execution keeps its own state.
    /// </summary>
    public class RollerHitAction : IHitAction
    {
        private readonly IBoardView View;
        private readonly Action OnComplete;

        public RollerHitAction(IBoardView view, Action onComplete)
        {
            View = view;
            OnComplete = onComplete;
        }

        /// <summary>
        /// Per-car state lives only in the closures. No tween is kept, so nothing can cancel it.
        /// </summary>
        public void Execute(IFieldModel model, IFieldView view)
        {
            model.ReplaceAnimation(AnimationHashes.ROLLER_HIT);
            View.TweenService.ScaleDownCar(view.GO, delegate(ITween tw)
            {
                view.GO.SetActive(false);
                Pool<SparkleAnimator>.Create().SpawnDefault(View, view.GO.transform.position, delegate
                {
                    // The field is removed from the board before the strategy is told.
                    View.Model.DestroyField(model);
                    Complete();
                });
            });
        }

        /// <summary>
        /// A null callback is skipped.
        /// </summary>
        public void Complete()
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
        }
    }
}
