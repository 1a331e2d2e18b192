/*
 * Shows the native update popup. A platform provider is chosen once at construction and can be
 * replaced through Provider. The popup gets translated title, description and button text plus a
 * fixed update URL.
 */
using Welnevan.Controller.Services.NativePopup.Factory;

namespace Welnevan.Controller.Services.NativePopup
{
    public class NativePopupService : INativePopupService
    {
		private readonly ICarServices Services;
		
		public INativePopupProvider Provider { get; set; }

		public NativePopupService(ICarServices services)
		{
			Services = services;
			Provider = NativePopupFactory.CreateProvider();
		}

		public void ShowUpdatePopup()
		{
			Provider.ShowUpdatePopup(
				Services.TranslationService.Translate("NativeUpdate_Title"),
				Services.TranslationService.Translate("NativeUpdate_Description"),
				Services.TranslationService.Translate("NativeUpdate_Button"),
				"https://app.example/update"
			);
		}
	}
}
