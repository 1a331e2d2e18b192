/*
 * Declares grid bookkeeping for field models: placing a field, removing it, and updating its
 * position to a given Point.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IHolderModule
    {
        void UpdateFieldPosition(IFieldModel field, Point position);
        void SetFieldOnGrid(IFieldModel field);
        void RemoveFieldOnGrid(IFieldModel field);
    }
}
