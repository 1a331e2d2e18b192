using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts the given state on the car of the field, or takes it away when the car has it.</summary>
    public class StateModifier : FieldModifier
    {
        private readonly CarStateTypes State;

        public StateModifier(IBoardPanel boardPanel, CarStateTypes state) : base(boardPanel)
        {
            State = state;
        }

        public override void Modify(FieldData field)
        {
            // States belong to cars; clicks on other fields change nothing.
            if (!field.isTypeOf(FIELDS.Car))
            {
                return;
            }
            if (field.hasStatus(State))
            {
                RemoveStatus(field, State);
                // Taking the tarpaulin state away also drops its colour, so a later cover starts
                // from None.
                if (State == CarStateTypes.TARPAULIN)
                {
                    field.Tarpaulin = FieldColor.None;
                }
            }
            else
            {
                AddStatus(field, State);
            }
        }
    }
}
