/*
 * Field colors with None first; the values are implicit, so reordering the members changes them.
 */
namespace Welnevan.Model
{
    public enum FieldColor
    {
        None,
        Blue,
        Orange, 
        Green, 
        Violet, 
        Red,
        Yellow
    }
}
