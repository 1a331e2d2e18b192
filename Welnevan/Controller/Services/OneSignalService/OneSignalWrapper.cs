/*
 * Thin pass-through to the static OneSignal SDK, placed behind an interface so the service can be
 * given another implementation. Init chains the builder calls with the given handlers and display
 * option, then ends with EndInit.
 */
namespace Welnevan.Controller.Services.OneSignalService
{
    public class OneSignalWrapper : IOneSignalWrapper
    {
	    public void Init(string id, OneSignal.NotificationReceived onNotificationReceived, OneSignal.NotificationOpened onNotificationOpened,
		    OneSignal.OSInFocusDisplayOption displayOption)
	    {
		    OneSignal.StartInit(id).HandleNotificationReceived(onNotificationReceived).HandleNotificationOpened(onNotificationOpened).InFocusDisplaying(displayOption).EndInit();
	    }

	    public void SendTag(string name, string value)
	    {
		    OneSignal.SendTag(name,value);
	    }
    }
}
