/*
 * Popup that adds Show on top of IBaseCarPopup.
 */
namespace Welnevan.View
{
    public interface ILoaderPopup : IBaseCarPopup
    {
        void Show();
    }
}
