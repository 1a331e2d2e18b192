using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// The train drives along its rails once the way is free (RailVehicleMoveStrategy); when it leaves the board
    /// (RailVehicleEscape) it flies to the target icon. A level has one train (see InitGuiProcess).
    /// </summary>
    public class TrainTargetStrategy : AbstractTargetStrategy
    {
        public TrainTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }

        /// <summary>
        /// A level has one train, so the total is fixed at 1 and the board's target parameter is
        /// not read.
        /// </summary>
        protected override int GetTotal()
        {
            return 1;
        }
    }
}
