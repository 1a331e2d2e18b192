/*
 * Map element kinds None, Spin and Garage, with implicit values 0 to 2.
 */
namespace Welnevan.Model
{
    public enum MapElementType
    {
        None,
        Spin,
        Garage
    }
}
