/*
 * Places a cone of the modifier's colour on a field, advancing its stage on each click while the
 * field holds a cone of that same colour and restarting at stage 1 otherwise, with any barrier and
 * object cleared first.
 */
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts a black cone on the field; further clicks add stages (up to StakeTypes.MAX_STAGES) and then take it away.</summary>
    public class StakeModifier : FieldModifier
    {
        protected readonly FieldColor Color;

        public StakeModifier(IBoardPanel boardPanel) : this(boardPanel, FieldColor.None)
        {
        }

        protected StakeModifier(IBoardPanel boardPanel, FieldColor color) : base(boardPanel)
        {
            Color = color;
        }

        public override void Modify(FieldData field)
        {
            // A cone of another colour counts as none: a None modifier on a red stage-2 cone gives
            // 1, not the next stage.
            var stake = field.stake > 0 && field.Color == Color ? NextStage(field.stake, StakeTypes.MAX_STAGES) : 1;
            RemoveBarrier(field);
            ClearObject(field);
            if (stake > 0)
            {
                field.setType(FIELDS.Blocker);
                field.stake = stake;
                field.Color = Color;
            }
            AddToBoard(field);
        }
    }
}
