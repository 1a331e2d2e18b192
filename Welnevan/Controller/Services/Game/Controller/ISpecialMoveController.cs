/*
 * Extends IMovable with a list of IMovableStrategy, each carrying an int Priority, a way to attach
 * more, and a settable Locked flag.
 */
using Welnevan.Controller.Services.Game.Controller.Move;
using System.Collections.Generic;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface ISpecialMoveController:IMovable, Destroyable
    {
        List<IMovableStrategy> MoveControllers { get;}
        void AttachMoveStrategy(IMovableStrategy strategy);
        bool Locked { get; set; }
    }
}
