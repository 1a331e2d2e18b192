/*
 * Support actions: SendMail plus four parameterless Open calls.
 */
namespace Welnevan.Controller.Services.SupportService
{
	public interface ISupportService
	{
		void SendMail();
		void OpenPrivacy();
		void OpenTermsOfService();
		void OpenSupport();
		void OpenFAQ();
	}
}
