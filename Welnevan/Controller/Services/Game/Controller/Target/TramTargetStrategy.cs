using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Trams drive along their rails once the way is free (RailVehicleMoveStrategy); each one that leaves the
    /// board (RailVehicleEscape) flies to the target icon and counts.
    /// </summary>
    public class TramTargetStrategy : AbstractTargetStrategy
    {
        /// <summary>
        /// Adds nothing to AbstractTargetStrategy, so all tram handling is the base class's,
        /// working on the given model and view.
        /// </summary>
        public TramTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }
    }
}
