/*
 * Declares a destroyable slot that can be selected and unselected.
 */
namespace Welnevan.View
{
    public interface IRequestSlot : Destroyable
    {
        void Select();
        void Unselect();
    }
}
