/*
 * Implements the analytics service contract with empty methods, so event and id calls send nothing
 * anywhere. Its Helper is an EditorAnalyticsHelper, so calls made through the helper also do
 * nothing.
 */
using GameAnalyticsSDK;

namespace Welnevan.Controller.Services.AnalyticsService
{
    public class EditorAnalyticsService : IAnalyticsService
    {
        public IAnalyticsHelper Helper { get; private set; }

        /// <summary>
        /// Helper is set once here and never replaced, so it is never null.
        /// </summary>
        public EditorAnalyticsService()
        {
            Helper = new EditorAnalyticsHelper();
        }
        public void DesignEvent(params object[] hierarchy)
        {
        }

        public void DesignEvent(float value, params object[] hierarchy)
        {
        }

        public void ErrorEvent(GAErrorSeverity severity, string message)
        {
        }

        public void GoogleBusinessEvent(string currency, int amountInCents, string itemType, string itemId, string cartType, string receipt, string signature)
        {
        }

        public void ProgressionEvent(GAProgressionStatus progressionStatus, string progression)
        {
        }

        public void ProgressionEvent(GAProgressionStatus progressionStatus, string progression, int score)
        {
        }

        public void ResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
        }

        public void SetCustomId(string customId)
        {
        }

        public void SetTestId(string testId)
        {
        }

        /// <summary>
        /// Unlike AnalyticsService, this does not forward the event to HAnalytics.
        /// </summary>
        public void LogHBIEvent(HUF.Analytics.API.AnalyticsEvent HBIService)
        {
        }
    }
}
