using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>
    /// Starts a barrier on the field, reaching one field in the given direction; each further click on its start
    /// makes it one field longer (up to BarriersUtils.MaxStages, within the board). The fields it covers carry
    /// EditorUtils.BarrierSign, its start the length and the direction.
    /// </summary>
    public class BarrierModifier : FieldModifier
    {
        private readonly Direction BarrierDirection;

        public BarrierModifier(IBoardPanel boardPanel, Direction direction) : base(boardPanel)
        {
            BarrierDirection = direction;
        }

        public override void Modify(FieldData field)
        {
            // It is the start only if it starts a barrier in this same direction. Otherwise any
            // barrier there is removed and a new one grows from here.
            var isStart = field.Barrier > 0 && field.Barrier != EditorUtils.BarrierSign && field.Direction == (int)BarrierDirection;
            if (!isStart)
            {
                RemoveBarrier(field);
                field.Direction = (int)BarrierDirection;
                AddToBoard(field);
            }
            // At full length further clicks change nothing.
            if (field.Barrier >= BarriersUtils.MaxStages)
            {
                return;
            }
            var end = field;
            // Walks Barrier steps from the start to the last part.
            for (var i = 0; i < field.Barrier && end != null; i++)
            {
                end = GetNeighbour(end, BarrierDirection);
            }
            var next = end != null ? GetNeighbour(end, BarrierDirection) : null;
            // Stops at the board's edge or at a field that already has a barrier. E.g. a start
            // with Barrier 2 gains a third part and becomes 3.
            if (next == null || next.Barrier > 0)
            {
                return;
            }
            next.Barrier = EditorUtils.BarrierSign;
            AddToBoard(next);
            field.Barrier++;
        }
    }
}
