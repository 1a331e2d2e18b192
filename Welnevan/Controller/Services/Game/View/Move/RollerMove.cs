using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.View.Move
{
    /// <summary>
    /// Movement of a roller: one tile a step (RollerMoveStrategy), in the roller's own time; it never leaves the board.
    /// </summary>
    public class RollerMove : BaseMove, IMove
    {
        protected IFieldModel FieldModel;

        private Action OnComplete;

        public RollerMove(IBoardView view, IFieldModel model) : base(view)
        {
            FieldModel = model;
        }

        public void Move(Point position, Action onComplete)
        {
            OnComplete = onComplete;
            // Any running tween is removed first, so two tweens never drive the roller at once.
            View.TweenService.Remove(tween);
            tween = View.TweenService.Move(go, View.PositionProvider.GetPosition(position), AnimationReference.AnimationType.RollerMove, Complete);
            SetPreviousPosition(position);
        }

        private void Complete(ITween tw)
        {
            // The tween is cleared before the callback, because the callback may start the next
            // step.
            tween = null;
            OnComplete();
        }
    }
}
