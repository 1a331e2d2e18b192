/*
 * Declares a settings element that can be enabled, disabled and moved between two canvas parents.
 */
namespace Welnevan.View.Elements
{
    public interface ISettingsButton : ICarViewElement
    {
        void Disable();
        void Enable();
        void SetParentToGameCanvas();
        void SetParentToCanvas();
    }
}
