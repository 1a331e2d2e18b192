using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>
    /// Puts the board's target object (of the target with the given id) on the field; a click on it takes it away,
    /// or, for a vehicle target, turns it to the next direction first.
    /// </summary>
    public class TargetModifier : FieldModifier
    {
        protected readonly FIELDS Type;
        protected readonly int TargetId;
        private readonly bool Directed;

        public TargetModifier(IBoardPanel boardPanel, FIELDS type, int targetId, bool directed) : base(boardPanel)
        {
            Type = type;
            TargetId = targetId;
            Directed = directed;
        }

        public override void Modify(FieldData field)
        {
            // Only the same type and target id count as a click on it; another target of this type
            // is replaced below.
            if (field.isTypeOf(Type) && field.ObjectId == TargetId)
            {
                // Directed targets start at LEFT and turn while below UP; the click after UP
                // clears the field.
                if (Directed && field.Direction < (int)Direction.UP)
                {
                    field.Direction = NextDirection(field.Direction);
                }
                else
                {
                    ClearObject(field);
                }
                return;
            }
            // The field is emptied first, so nothing of the object it held stays with the new
            // target.
            RemoveBarrier(field);
            ClearObject(field);
            field.setType(Type);
            field.ObjectId = TargetId;
            if (Directed)
            {
                field.Direction = (int)Direction.LEFT;
            }
            // Runs after type, id and direction are set, so a subclass can rely on them.
            Place(field);
            AddToBoard(field);
        }

        /// <summary>What a kind of target sets on the field besides its type and id.</summary>
        protected virtual void Place(FieldData field)
        {
        }
    }
}
