using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts a signalling pole (the pole that changes) on the field; kinds 3 and 4 of PoleTypes.</summary>
    public class ChangeablePoleModifier : PoleModifier
    {
        /// <summary>
        /// Repeated clicks give kind 3, then 4, then no pole (see PoleModifier).
        /// </summary>
        public ChangeablePoleModifier(IBoardPanel boardPanel) : base(boardPanel, 3)
        {
        }
    }
}
