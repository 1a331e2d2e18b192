using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts the object of the Empty target on the field; a click on it takes it away.</summary>
    public class EmptyModifier : TargetModifier
    {
        /// <summary>
        /// The type is fixed to FIELDS.Target; only the target id comes from the caller.
        /// </summary>
        public EmptyModifier(IBoardPanel boardPanel, int targetId) : base(boardPanel, FIELDS.Target, targetId, false)
        {
        }
    }
}
