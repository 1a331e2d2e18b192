/*
 * Declares Execute for a field and its IRailVehicleMovement, and an OnMoveFinished handler that
 * takes a FieldMovedEvent.
 */
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public interface IRailVehicleEscape : Destroyable
    {
        void Execute(IFieldModel field, IRailVehicleMovement movement);
        void OnMoveFinished(FieldMovedEvent e);
    }
}
