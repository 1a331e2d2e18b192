/*
 * Places a car of the chosen kind, with the chosen states, on a clicked field. Clicking a car that
 * already has that kind and those states only turns it. Anything else on the field is replaced.
 */
using System.Collections.ObjectModel;
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>
    /// Puts a car of the given kind, with the given states, on the field; a click on the same car turns it to the
    /// next direction.
    /// </summary>
    public class CarModifier : FieldModifier
    {
        protected readonly Collection<CarStateTypes> States;
        protected readonly Car Car;

        public CarModifier(IBoardPanel boardPanel, Collection<CarStateTypes> states, Car car) : base(boardPanel)
        {
            States = states;
            Car = car;
        }

        public override void Modify(FieldData field)
        {
            var objectId = Car != null ? Car.Id : 0;
            var sameCar = field.isTypeOf(FIELDS.Car) && field.ObjectId == objectId && HasSameStates(field);
            // For example, a matching car facing LEFT turns to DOWN, and one facing UP wraps to
            // LEFT. Any other field keeps its direction, or faces UP when it had none.
            var direction = sameCar ? NextDirection(field.Direction) : (field.Direction > 0 ? field.Direction : (int)Direction.UP);

            RemoveBarrier(field);
            ClearObject(field);
            field.setType(FIELDS.Car);
            field.ObjectId = objectId;
            field.Color = Car != null ? Car.Color : FieldColor.None;
            field.Direction = direction;
            // The states go on after ClearObject, because ClearObject empties the status list.
            for (var i = 0; i < States.Count; i++)
            {
                AddStatus(field, States[i]);
            }
            AddToBoard(field);
        }

        private bool HasSameStates(FieldData field)
        {
            for (var i = 0; i < States.Count; i++)
            {
                // NONE entries are skipped, and extra states on the field do not stop a match.
                if (States[i] != CarStateTypes.NONE && !field.hasStatus(States[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
