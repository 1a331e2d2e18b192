using Welnevan.CarEditor.View.Hud.Board;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.CarEditor.Services.Boards.Modifiers
{
    /// <summary>Puts the object of a colour target (taken by cars of its colour) on the field.</summary>
    public class ColorTargetModifier : TargetModifier
    {
        private readonly FieldColor Color;

        public ColorTargetModifier(IBoardPanel boardPanel, int targetId, FieldColor color) : base(boardPanel, FIELDS.Target, targetId, false)
        {
            Color = color;
        }

        /// <summary>
        /// Replaces the base's Place so that the field gets the target's colour.
        /// </summary>
        protected override void Place(FieldData field)
        {
            field.Color = Color;
        }
    }
}
