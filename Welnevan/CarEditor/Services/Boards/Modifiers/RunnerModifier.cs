using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts the runner on the field; a click on it turns it to the next direction.</summary>
    public class RunnerModifier : FieldModifier
    {
        public RunnerModifier(IBoardPanel boardPanel) : base(boardPanel)
        {
        }

        public override void Modify(FieldData field)
        {
            // Decided before setType: afterwards the field is always a runner, so a new one would
            // turn instead of starting at UP.
            var direction = field.isTypeOf(FIELDS.Runner) ? NextDirection(field.Direction) : (int)Direction.UP;
            RemoveBarrier(field);
            ClearObject(field);
            field.setType(FIELDS.Runner);
            field.Direction = direction;
            AddToBoard(field);
        }
    }
}
