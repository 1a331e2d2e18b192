using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts a stop that puts to sleep the cars that reach it on the field; a second click takes it away.</summary>
    public class StopSleepModifier : FieldModifier
    {
        private const int STOP = 1;

        public StopSleepModifier(IBoardPanel boardPanel) : base(boardPanel)
        {
        }

        public override void Modify(FieldData field)
        {
            // A block stop (2) is replaced by this sleep stop, not removed; only 1 toggles off.
            field.stop = field.stop == STOP ? 0 : STOP;
            AddToBoard(field);
        }
    }
}
