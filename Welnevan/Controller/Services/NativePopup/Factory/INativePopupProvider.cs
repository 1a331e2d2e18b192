/*
 * Shows an update popup built from four caller-supplied strings, including a URL.
 */
namespace Welnevan.Controller.Services.NativePopup.Factory
{
	public interface INativePopupProvider
	{
		void ShowUpdatePopup(string title, string message, string buttonText, string url);
	}
}
