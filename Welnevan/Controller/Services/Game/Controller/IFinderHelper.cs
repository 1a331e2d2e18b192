/*
 * Declares board search helpers that return fields, points or paths, mostly for rail vehicles and
 * directional moves; directions appear both as the Direction type and as plain ints.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IFinderHelper
    {
        ITileModel GetBarrierByDirection(ITileModel fieldModel, Direction direction);
        List<Point> FindEmptyChopperLandings();
        List<IFieldModel> FindMovableByDirection(int direction);
        List<IFieldModel> FindMovableRailsVehicles();
        List<IFieldModel> FindTargetsNextMoveIsNotRail();
        List<Point> FindRailVehicleMovePath(IFieldModel field);
        /// <summary>
        /// Unlike the List-returning path queries, this one returns a LinkedList of Points.
        /// </summary>
        LinkedList<Point> FindRailPathForRailVehicle(IFieldModel field);
        List<Point> FindRailPathLeft(IFieldModel field);
        Point FindCarLastAvailablePosition(IFieldModel fieldModel);
        List<IFieldModel> FindTargetNextFieldIsEmpty();
        Point GetNextPosition(Point position, int direction);
    }
}
