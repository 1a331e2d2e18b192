/*
 * Lists the states with which a spin popup can be exited.
 */
namespace Welnevan.View
{
    public enum SpinPopupExitState
    {
        Default,
        Free,
        Pay,
        NoCoins
    }
}
