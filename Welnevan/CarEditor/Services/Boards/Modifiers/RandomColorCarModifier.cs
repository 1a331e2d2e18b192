using System.Collections.ObjectModel;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts a car whose colour is drawn at the start of the game (shown with the given car).</summary>
    public class RandomColorCarModifier : CarModifier
    {
        /// <summary>
        /// The given car is what the editor shows on the field; the game draws its colour at the
        /// start.
        /// </summary>
        public RandomColorCarModifier(IBoardPanel boardPanel, Collection<CarStateTypes> states, Car car) : base(boardPanel, states, car)
        {
        }
    }
}
