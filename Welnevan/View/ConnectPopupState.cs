/*
 * Connect popup modes DEFAULT and SERVER_MAINTENANCE, with values 0 and 1.
 */
namespace Welnevan.View
{
    public enum ConnectPopupState
    {
        DEFAULT,
        SERVER_MAINTENANCE
    }
}
