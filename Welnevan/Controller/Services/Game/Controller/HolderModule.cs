/*
 * Keeps each tile's Model reference pointing at the field that stands on it. Every method silently
 * skips positions that have no tile.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class HolderModule : IHolderModule
    {
        private readonly IBoardModel Model;

        public HolderModule(IBoardModel model)
        {
            this.Model = model;
        }

        public void UpdateFieldPosition(IFieldModel field, Point lastPosition)
        {
            // The old tile is cleared before the new one is set, so a field whose last position
            // equals its current one still ends up on its tile.
            if (Model.GetTile(lastPosition.x, lastPosition.y) != null)
            {
                Model.GetTile(lastPosition.x, lastPosition.y).Model = null;
            }

            SetFieldOnGrid(field);
        }

        public void SetFieldOnGrid(IFieldModel field)
        {
            if (Model.GetTile(field.Position.x, field.Position.y) != null)
            {
                Model.GetTile(field.Position.x, field.Position.y).Model = field;
            }
        }

        public void RemoveFieldOnGrid(IFieldModel field)
        {
            if (Model.GetTile(field.Position.x, field.Position.y) != null)
            {
                Model.GetTile(field.Position.x, field.Position.y).Model = null;
            }
        }
    }
}
