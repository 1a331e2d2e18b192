/*
 * Turns a clicked field into a blocker of the given kind, removing any barrier there and whatever
 * stood on it first.
 */
using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts the given blocker on the field.</summary>
    public class BlockerModifier : FieldModifier
    {
        private readonly Blocker Blocker;

        public BlockerModifier(IBoardPanel boardPanel, Blocker blocker) : base(boardPanel)
        {
            Blocker = blocker;
        }

        public override void Modify(FieldData field)
        {
            // RemoveBarrier must run before ClearObject, because finding a barrier's parts from
            // its start reads the Direction that ClearObject sets to zero.
            RemoveBarrier(field);
            ClearObject(field);
            field.setType(FIELDS.Blocker);
            field.ObjectId = Blocker.Id;
            AddToBoard(field);
        }
    }
}
