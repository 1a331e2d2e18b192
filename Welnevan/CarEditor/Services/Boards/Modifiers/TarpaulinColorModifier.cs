using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Covers the car of the field with a tarpaulin of the given colour (None: any colour takes it off); again: uncovers it.</summary>
    public class TarpaulinColorModifier : FieldModifier
    {
        private readonly FieldColor Color;

        public TarpaulinColorModifier(IBoardPanel boardPanel, FieldColor color) : base(boardPanel)
        {
            Color = color;
        }

        public override void Modify(FieldData field)
        {
            if (!field.isTypeOf(FIELDS.Car))
            {
                return;
            }
            // Only a cover of the same colour is taken off; one of another colour is recoloured to
            // this one.
            if (field.hasStatus(CarStateTypes.TARPAULIN) && field.Tarpaulin == Color)
            {
                RemoveStatus(field, CarStateTypes.TARPAULIN);
                field.Tarpaulin = FieldColor.None;
                return;
            }
            // Also reached on a recolour, when the car already has the tarpaulin state.
            AddStatus(field, CarStateTypes.TARPAULIN);
            field.Tarpaulin = Color;
        }
    }
}
