/*
 * Unlockable features None, Spin, Garage and Happening, with implicit values 0 to 3.
 */
namespace Welnevan.Model
{
    public enum UnlockType
    {
        None,
        Spin,
        Garage,
        Happening
    }
}
