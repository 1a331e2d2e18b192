using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// A level without objective (first tutorial levels): it is complete once all its moves are played.
    /// </summary>
    public class EmptyTargetStrategy : AbstractTargetStrategy
    {
        public EmptyTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }

        public override bool IsComplete()
        {
            // Progress is ignored here. Without a MovesLeftController the level never counts as
            // complete.
            return Model.MovesLeftController != null && !Model.MovesLeftController.HasMoreMoves();
        }
    }
}
