/*
 * Sends one string tag and value pair; nothing is returned to the caller.
 */
namespace Welnevan.Controller.Services.OneSignalService
{
	public interface IOneSignalService
	{
		void SendTag(string tag, string value);
	}
}
