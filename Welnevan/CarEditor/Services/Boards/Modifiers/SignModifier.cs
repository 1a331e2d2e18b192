using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts a sign on the field, turning it on each click, and takes it away after UP.</summary>
    public class SignModifier : FieldModifier
    {
        public SignModifier(IBoardPanel boardPanel) : base(boardPanel)
        {
        }

        public override void Modify(FieldData field)
        {
            // A sign at UP or beyond goes back to 0, none; any other value is passed to
            // NextDirection.
            field.sign = field.sign >= (int)Direction.UP ? 0 : NextDirection(field.sign);
            AddToBoard(field);
        }
    }
}
