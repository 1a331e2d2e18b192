/*
 * Thin seam over the OneSignal SDK: Init takes an id, received and opened notification callbacks
 * and a display option; SendTag sends a name and value.
 */
namespace Welnevan.Controller.Services.OneSignalService
{
	public interface IOneSignalWrapper
	{
		void Init(string id, OneSignal.NotificationReceived onNotificationReceived, OneSignal.NotificationOpened onNotificationOpened, OneSignal.OSInFocusDisplayOption displayOption);
		void SendTag(string name, string value);
	}
}
