/*
 * Sends HUF analytics events, either as they are or with FB params.
 */
using HUF.Analytics.API;

namespace Welnevan.Controller.Services.AnalyticsService
{
	public interface IHBISender
	{
		void Send (AnalyticsEvent hbiEvent);
		void SendWithFBParams (AnalyticsEvent hbiEvent);
	}
}
