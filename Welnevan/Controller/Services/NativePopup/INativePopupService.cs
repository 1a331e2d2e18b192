/*
 * Update popup request that takes no text or URL from the caller.
 */
namespace Welnevan.Controller.Services.NativePopup
{
	public interface INativePopupService
	{
		void ShowUpdatePopup();
	}
}
