using System.Collections.ObjectModel;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts a car of the given kind whose direction is drawn at the start of the game.</summary>
    public class RandomDirectionCarModifier : CarModifier
    {
        /// <summary>
        /// The given car fixes the kind placed; its direction is left to the draw at the start of
        /// the game.
        /// </summary>
        public RandomDirectionCarModifier(IBoardPanel boardPanel, Collection<CarStateTypes> states, Car car) : base(boardPanel, states, car)
        {
        }
    }
}
