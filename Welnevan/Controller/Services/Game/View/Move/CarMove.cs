/*
 * Car variant of auto movement that may turn on a sign after each arrival.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.View.Move
{
    public class CarMove : AutoMove, IMove
    {
        public CarMove(IBoardView view, IFieldModel model): base(view, model)
        {
        }

        protected override void Complete()
        {
            TurnIfCan();
            base.Complete();
        }
    }
}
