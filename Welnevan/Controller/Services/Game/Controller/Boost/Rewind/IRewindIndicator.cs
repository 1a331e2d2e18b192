/*
 * Destroyable marker for the rewind boost that adds Show and Use to Destroyable.
 */
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Boost.Rewind
{
    public interface IRewindIndicator : Destroyable
    {
        void Show();
        void Use();
    }
}
