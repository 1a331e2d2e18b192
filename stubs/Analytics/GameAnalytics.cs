// Stand-in for the GameAnalytics Unity SDK (GameAnalyticsSDK), an analytics service that is not here: takes the events and logs them.
using System.Globalization;
using GameAnalyticsSDK.Setup;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics : MonoBehaviour
    {
        private static readonly Settings settings = new Settings();

        public static Settings SettingsGA
        {
            get { return settings; }
        }

        /// <summary>
        /// Initialize only logs the build in this stub, unlike the SDK, which starts a session and
        /// sends the events to the GameAnalytics service.
        /// </summary>
        public static void Initialize()
        {
            Log("Initialize, build " + string.Join(",", settings.Build));
        }

        public static void SetCustomId(string customId)
        {
            Log("SetCustomId " + customId);
        }

        public static void NewDesignEvent(string eventName)
        {
            Log("design " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Log("design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Log("progression " + progressionStatus + " " + progression01);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Log("progression " + progressionStatus + " " + progression01 + " score " + score);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            Log("resource " + flowType + " " + currency + " " + amount.ToString(CultureInfo.InvariantCulture) + " " + itemType + " " + itemId);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Log("business " + currency + " " + amount + " " + itemType + " " + itemId + " " + cartType);
        }

        public static void NewErrorEvent(GAErrorSeverity severity, string message)
        {
            Log("error " + severity + " " + message);
        }

        private static void Log(string message)
        {
            Debug.Log("[GameAnalytics stand-in] " + message);
        }
    }
}
