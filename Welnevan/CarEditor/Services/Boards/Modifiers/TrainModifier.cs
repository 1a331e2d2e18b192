using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts the Train (a vehicle target) on the field; clicks on it turn it, then take it away.</summary>
    public class TrainModifier : TargetModifier
    {
        /// <summary>
        /// Directed: placed facing LEFT, turned by clicks until UP, then taken away.
        /// </summary>
        public TrainModifier(IBoardPanel boardPanel, FIELDS type, int targetId) : base(boardPanel, type, targetId, true)
        {
        }
    }
}
