/*
 * Adds an int Priority to the IMovable contract.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public interface IMovableStrategy : IMovable, Destroyable
    {
        int Priority { get; }
    }
}
