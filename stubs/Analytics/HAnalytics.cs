// Stand-in for HUF analytics (HUF.Analytics.API), an analytics framework that is not here: takes the events and logs them.
namespace HUF.Analytics.API
{
    public static class HAnalytics
    {
        public static void SetConsent(bool consentStatus)
        {
            UnityEngine.Debug.Log("[HUF stand-in] consent " + consentStatus);
        }

        public static void LogEvent(AnalyticsEvent analyticsEvent)
        {
            UnityEngine.Debug.Log("[HUF stand-in] event " + analyticsEvent);
        }
    }
}
