using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts the road roller on the field; a click on it turns it to the next direction.</summary>
    public class RollerModifier : FieldModifier
    {
        public RollerModifier(IBoardPanel boardPanel) : base(boardPanel)
        {
        }

        public override void Modify(FieldData field)
        {
            // Decided before setType: afterwards the field is always a roller, so a new one would
            // turn instead of starting at UP.
            var direction = field.isTypeOf(FIELDS.Roller) ? NextDirection(field.Direction) : (int)Direction.UP;
            RemoveBarrier(field);
            ClearObject(field);
            field.setType(FIELDS.Roller);
            field.Direction = direction;
            AddToBoard(field);
        }
    }
}
