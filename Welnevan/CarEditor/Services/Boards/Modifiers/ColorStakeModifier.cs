using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts a cone of the given colour on the field (taken by a match of cars of that colour); clicks add stages.</summary>
    public class ColorStakeModifier : StakeModifier
    {
        /// <summary>
        /// The colour is passed on to StakeModifier.
        /// </summary>
        public ColorStakeModifier(IBoardPanel boardPanel, FieldColor color) : base(boardPanel, color)
        {
        }
    }
}
