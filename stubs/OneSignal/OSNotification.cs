// Stand-in for the OneSignal Unity SDK 2.x (global namespace), a push service that is not here: a notification (none come here).
public class OSNotificationPayload
{
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}
