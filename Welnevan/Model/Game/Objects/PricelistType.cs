/*
 * Price list kinds Normal and Boxes, with implicit values 0 and 1.
 */
namespace Welnevan.Model.Game.Objects
{
    public enum PricelistType
    {
        Normal,
        Boxes
    }
}
