using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts an arrow (the tile the player taps) on the field, turning it on each click, and takes it away after UP.</summary>
    public class ArrowModifier : FieldModifier
    {
        public ArrowModifier(IBoardPanel boardPanel) : base(boardPanel)
        {
        }

        public override void Modify(FieldData field)
        {
            // Clicks run LEFT, DOWN, RIGHT, UP, then 0 (no arrow). From no arrow the next is LEFT.
            field.Arrow = field.Arrow >= (int)Direction.UP ? 0 : NextDirection(field.Arrow);
            AddToBoard(field);
        }
    }
}
