/*
 * Declares a named, showable element that also reports whether it is active.
 */
namespace Welnevan.View.Elements
{
    public interface IThrobber : ICarViewElement
    {
        bool IsActive { get; }
    }
}
