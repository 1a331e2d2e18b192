using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts the object of the Tire target on the field; a click on it takes it away.</summary>
    public class TireModifier : TargetModifier
    {
        /// <summary>
        /// Not directed: the first click on it takes it away.
        /// </summary>
        public TireModifier(IBoardPanel boardPanel, int targetId) : base(boardPanel, FIELDS.Target, targetId, false)
        {
        }
    }
}
