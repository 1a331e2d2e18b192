/*
 * Declares rail helpers to spawn a wagon when it should, update wagons from a movement, place a
 * vehicle or wagon at a Point, and test a next position for escape.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public interface IRailVehicleMoveHelper
    {
        IFieldModel SpawnWagonIfShould(IFieldModel field);
        void UpdateWagons(IFieldModel field, IRailVehicleMovement movement);
        void UpdateVehicle(IFieldModel field, Point position);
        void UpdateWagon(IFieldModel fieldModel, Point position, int direction);
        bool IsEscape(Point nextPosition);
    }
}
