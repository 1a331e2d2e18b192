/*
 * Extends ITargetStrategy as Destroyable and Initializable, adding an Escape for one tile model.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Target
{
    public interface ISnowTargetStrategy : ITargetStrategy, Destroyable,Initializable
    {
        void Escape(ITileModel tile);
    }
}
