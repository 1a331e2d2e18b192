using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Ambulances leave the board on their own (AutoRunController): each one that drives out flies to the target icon and counts.
    /// </summary>
    public class AmbulanceTargetStrategy : AbstractTargetStrategy
    {
        /// <summary>
        /// Adds nothing to the base: Check never reports a move, and the total comes from the
        /// board's target parameter.
        /// </summary>
        public AmbulanceTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }
    }
}
