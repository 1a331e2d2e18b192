using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Lays a rail on the field (train and tram targets); each click gives the next RailDirection, after the last none.</summary>
    public class RailModifier : FieldModifier
    {
        public RailModifier(IBoardPanel boardPanel) : base(boardPanel)
        {
        }

        public override void Modify(FieldData field)
        {
            // TOP_LEFT is passed as the highest stage, so the rail's directions run up to it and
            // no further.
            field.Target = NextStage(field.Target, (int)RailDirection.TOP_LEFT);
            AddToBoard(field);
        }
    }
}
