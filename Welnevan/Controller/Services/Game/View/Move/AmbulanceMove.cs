/*
 * Auto move that applies any sign direction at the reached cell and then reports completion.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.View.Move
{
    public class AmbulanceMove : AutoMove, IMove
    {
        public AmbulanceMove(IBoardView view, IFieldModel model): base(view, model)
        {
        }

        protected override void Complete()
        {
            TurnIfCan();
            base.Complete();
        }
    }
}
