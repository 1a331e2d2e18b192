using System.Collections.ObjectModel;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts a car whose colour and direction are both drawn at the start of the game.</summary>
    public class RandomCarModifier : CarModifier
    {
        /// <summary>
        /// No car is passed, so neither colour nor direction is fixed here; both are left to the
        /// draw.
        /// </summary>
        public RandomCarModifier(IBoardPanel boardPanel, Collection<CarStateTypes> states) : base(boardPanel, states, null)
        {
        }
    }
}
