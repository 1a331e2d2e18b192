// Stand-in for Firebase Analytics (Firebase.Analytics), an analytics service that is not here: takes the calls and logs them.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            UnityEngine.Debug.Log("[Firebase stand-in] analytics collection " + (enabled ? "enabled" : "disabled"));
        }
    }
}
