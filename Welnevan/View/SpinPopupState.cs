/*
 * Lists the display states of a spin popup, including none and unavailable.
 */
namespace Welnevan.View
{
    public enum SpinPopupState
    {
        None,
        Free,
        Pay,
        Unavailable
    }
}
