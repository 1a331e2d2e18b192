/*
 * Destroyable marker for the police car boost: holds a board point and an integer direction, and
 * takes a new point through Update.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Boost.PoliceCar
{
    public interface IPoliceIndicator : Destroyable
    {
        Utils.Point Point { get; }
        int Direction { get; }
        void Update(Utils.Point point);
    }
}
