using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts an antenna pole on the field; a click on it gives its second kind, the next takes it away.</summary>
    public class PoleModifier : FieldModifier
    {
        private readonly int FirstKind;

        public PoleModifier(IBoardPanel boardPanel) : this(boardPanel, 1)
        {
        }

        protected PoleModifier(IBoardPanel boardPanel, int firstKind) : base(boardPanel)
        {
            FirstKind = firstKind;
        }

        public override void Modify(FieldData field)
        {
            // Kinds cycle FirstKind, FirstKind + 1, none (e.g. 1, 2, 0). A field with another pole
            // kind starts at FirstKind.
            var pole = field.pole == FirstKind ? FirstKind + 1 : (field.pole == FirstKind + 1 ? 0 : FirstKind);
            RemoveBarrier(field);
            ClearObject(field);
            // A pole stands on a Blocker field. With no pole left, the field stays empty.
            if (pole > 0)
            {
                field.setType(FIELDS.Blocker);
                field.pole = pole;
            }
            AddToBoard(field);
        }
    }
}
