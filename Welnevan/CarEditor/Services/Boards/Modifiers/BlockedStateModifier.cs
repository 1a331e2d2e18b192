using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Blocks the car of the field: each click adds a stage of the blockade (up to three), then takes it away.</summary>
    public class BlockedStateModifier : FieldModifier
    {
        private const int MAX_STAGES = 3;

        public BlockedStateModifier(IBoardPanel boardPanel) : base(boardPanel)
        {
        }

        public override void Modify(FieldData field)
        {
            // Only a car can be blocked. Any other field is left unchanged and is not added to the
            // board.
            if (!field.isTypeOf(FIELDS.Car))
            {
                return;
            }
            // Stages run 1, 2, 3, then 0. The BLOCKED status is set only while a stage is set.
            field.block = NextStage(field.block, MAX_STAGES);
            if (field.block > 0)
            {
                AddStatus(field, CarStateTypes.BLOCKED);
            }
            else
            {
                RemoveStatus(field, CarStateTypes.BLOCKED);
            }
        }
    }
}
