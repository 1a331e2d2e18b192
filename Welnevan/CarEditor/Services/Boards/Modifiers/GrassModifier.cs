using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Marks the field with grass (the target mows it): the field's target value 1; a second click takes it away.</summary>
    public class GrassModifier : FieldModifier
    {
        public GrassModifier(IBoardPanel boardPanel) : base(boardPanel)
        {
        }

        public override void Modify(FieldData field)
        {
            // Any value other than 1 becomes 1. The object on the field is left as it is.
            field.Target = field.Target == 1 ? 0 : 1;
            AddToBoard(field);
        }
    }
}
