/*
 * Destroyable object whose only method of its own is Extort, which takes no arguments.
 */
using Welnevan.View;

namespace Welnevan.Controller.Utils.BackExtorter
{
    public interface IBackExtorter : Destroyable
    {
        void Extort();
    }
}
