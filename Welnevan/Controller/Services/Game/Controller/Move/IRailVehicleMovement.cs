/*
 * Declares movement state that holds added Points read back through HasNextPoint and GetNextPoint.
 * It also carries the current direction, a settable previous direction, the previous position, and
 * an AddedPoints count.
 */
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public interface IRailVehicleMovement
    {
        int CurrentDirection { get; }
        Point PreviousPosition { get;}
        int PreviousDirection { get; set; }
        int AddedPoints { get; }
        Point GetNextPoint();
        void UpdateDirection();
        bool HasNextPoint();
        void AddPoint(Point point);
    }
}
