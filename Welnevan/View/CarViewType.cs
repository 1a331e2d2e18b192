/*
 * Value returned by IBaseCarView.Back: None or one of the two quit popups.
 */
namespace Welnevan.View
{
    public enum CarViewType
    {
        None,
        QuitGamePopup,
        QuitAppPopup,
    }
}
