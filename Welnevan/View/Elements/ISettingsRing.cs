/*
 * Declares a ring that reports whether it is shown and extended, toggles its visibility, and can
 * be enabled, disabled and moved between canvases.
 */
namespace Welnevan.View.Elements
{
    public interface ISettingsRing
    {
        bool IsShown { get; }
        bool IsExtended { get; }
        void Disable();
        void Enable();
        void SetParentToGameCanvas();
        void SetParentToCanvas();
        void Hide();
        void Show();
        void ChangeVisibility();
    }
}
