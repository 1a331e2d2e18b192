/*
 * Declares a minimal element that can only be shown or hidden.
 */
namespace Welnevan.View.Elements
{
    public interface ITopFuel
    {
        void Show();
        void Hide();
    }
}
