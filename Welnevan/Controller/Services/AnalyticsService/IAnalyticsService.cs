/*
 * Defines the analytics entry point. It exposes low-level calls that use the GameAnalytics SDK's
 * progression, resource and error enums, custom and test id setters, and an HBI logger taking a
 * HUF AnalyticsEvent. The Helper property gives access to higher-level reporting.
 */
using GameAnalyticsSDK;
using HUF.Analytics.API;

namespace Welnevan.Controller.Services.AnalyticsService
{
	public interface IAnalyticsService
	{
		IAnalyticsHelper Helper { get; }

		/// <summary>
		/// Design events take their name as a params array of parts, while IGameAnalyticsWrapper
		/// takes a single name string.
		/// </summary>
		void DesignEvent (params object[] hierarchy);
		void DesignEvent (float value, params object[] hierarchy);
		void ProgressionEvent (GAProgressionStatus progressionStatus, string progression, int score);
		void ProgressionEvent (GAProgressionStatus progressionStatus, string progression);
		void ResourceEvent (GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId);
		void GoogleBusinessEvent (string currency, int amountInCents, string itemType, string itemId, string cartType, string receipt, string signature);
		void ErrorEvent (GAErrorSeverity severity, string message);
		void SetCustomId (string customId);
		void SetTestId (string testId);
		void LogHBIEvent (AnalyticsEvent HBIService);
	}
}
