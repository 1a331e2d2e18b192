/*
 * Unlock levels None, View and Full, with implicit values 0 to 2, as held by IUnlocker.State.
 */
namespace Welnevan.Model
{
    public enum UnlockState
    {
        None,
        View,
        Full
    }
}
