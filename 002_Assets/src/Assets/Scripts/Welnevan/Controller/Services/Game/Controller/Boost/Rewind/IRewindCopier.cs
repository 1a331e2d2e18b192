using Welnevan.Model.Game.Rewind;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Boost.Rewind
{
    public interface IRewindCopier : Destroyable, Initializable
    {
        IRewindModel Clone { get; }
        bool IsCloneUsable { get; }
    }
}
