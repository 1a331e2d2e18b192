/*
 * Lists the places in the game from which an invite can be started.
 */
namespace Welnevan.View
{
    public enum InviteSource
    {
        FreeGift,
        Settings,
        StartLevel,
        MessageCenter,
        WinLevel,
        LoseLevel
    }
}
