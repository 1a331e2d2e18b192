// Stand-in for the OneSignal Unity SDK 2.x (global namespace), a push service that is not here: takes the calls and logs them; no notification comes.
public class OneSignal
{
    private OneSignal()
    {
    }

    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public enum OSInFocusDisplayOption
    {
        None,
        InAppAlert,
        Notification
    }

    public static UnityBuilder StartInit(string appID)
    {
        Log("StartInit " + appID);
        return new UnityBuilder(appID);
    }

    /// <summary>
    /// Only logs, whereas the SDK sends the tag to OneSignal.
    /// </summary>
    public static void SendTag(string tagName, string tagValue)
    {
        Log("SendTag " + tagName + "=" + tagValue);
    }

    internal static void Log(string message)
    {
        UnityEngine.Debug.Log("[OneSignal stand-in] " + message);
    }

    public class UnityBuilder
    {
        private readonly string appID;
        private NotificationReceived notificationReceived;
        private NotificationOpened notificationOpened;
        private OSInFocusDisplayOption displayOption;

        internal UnityBuilder(string appID)
        {
            this.appID = appID;
        }

        public UnityBuilder HandleNotificationReceived(NotificationReceived inNotificationReceivedDelegate)
        {
            notificationReceived = inNotificationReceivedDelegate;
            return this;
        }

        public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
        {
            notificationOpened = inNotificationOpenedDelegate;
            return this;
        }

        public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption display)
        {
            displayOption = display;
            return this;
        }

        /// <summary>
        /// Only logs, whereas the SDK starts the push service on EndInit; the handlers stored above
        /// are never called.
        /// </summary>
        public void EndInit()
        {
            Log("EndInit " + appID + ", in focus: " + displayOption);
        }
    }
}
