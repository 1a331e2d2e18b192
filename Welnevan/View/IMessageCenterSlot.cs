/*
 * Destroyable slot whose buttons can be disabled and enabled.
 */
namespace Welnevan.View
{
    public interface IMessageCenterSlot : Destroyable
    {
        void DisableButtons();

        void EnableButtons();
    }
}
