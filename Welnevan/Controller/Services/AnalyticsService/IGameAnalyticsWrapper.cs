/*
 * Wraps the GameAnalytics SDK behind an interface. Init takes the game key and secret, SetCustomId
 * and SetTestId tag the user, and the event methods mirror IAnalyticsService but take one design
 * event name.
 */
using GameAnalyticsSDK;

namespace Welnevan.Controller.Services.AnalyticsService
{
	public interface IGameAnalyticsWrapper
	{
		void Init (string gameAnalyticsKey, string gameAnalyticsSecret);

		void SetCustomId (string customId);
		void SetTestId (string testId);

		/// <summary>
		/// Lets callers check whether a test id is still missing before calling SetTestId.
		/// </summary>
		bool IsTestIdNotSet ();
		void DesignEvent (string name);

		void DesignEvent (
			string name
			, float value
		);
         
		void ProgressionEvent (
			GAProgressionStatus progressionStatus
			, string progression
			, int score
		);

		void ProgressionEvent
			(
			GAProgressionStatus progressionStatus
			, string progression
		);

		void ResourceEvent (
			GAResourceFlowType flowType
			, string currency
			, float amount
			, string itemType
			, string itemId
		);

		/// <summary>
		/// The amount is an int in cents, so a price of 0.99 is passed as 99; receipt and signature
		/// travel as plain strings.
		/// </summary>
		void GoogleBusinessEvent (
			string currency,
			int amountInCents,
			string itemType,
			string itemId,
			string cartType,
			string receipt,
			string signature
		);

		void ErrorEvent (
			GAErrorSeverity severity
			, string message
		);
	}

}
