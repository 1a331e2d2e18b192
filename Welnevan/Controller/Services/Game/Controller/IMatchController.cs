/*
 * Declares an Updatable, Initializable, Destroyable match check that exposes an
 * IBlockStateRemover.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface IMatchController : Updatable, Initializable, Destroyable
    {
        IBlockStateRemover Remover { get; }
        bool Check();  
    }
}
