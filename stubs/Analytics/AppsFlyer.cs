// Stand-in for the AppsFlyer Unity plugin (class AppsFlyer, attribution analytics), which is not here: takes the calls and logs them.
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Each call only writes a line to the Unity log, reporting nothing to AppsFlyer; trackRichEvent
/// adds each key=value pair after the event name.
/// </summary>
public static class AppsFlyer
{
    public static void setIsDebug(bool shouldEnable)
    {
        UnityEngine.Debug.Log("[AppsFlyer stand-in] debug " + shouldEnable);
    }

    public static void setAppsFlyerKey(string key)
    {
        UnityEngine.Debug.Log("[AppsFlyer stand-in] dev key set");
    }

    public static void setAppID(string appID)
    {
        UnityEngine.Debug.Log("[AppsFlyer stand-in] app id " + appID);
    }

    public static void init(string devKey)
    {
        UnityEngine.Debug.Log("[AppsFlyer stand-in] init");
    }

    public static void trackAppLaunch()
    {
        UnityEngine.Debug.Log("[AppsFlyer stand-in] app launch");
    }

    public static void setCustomerUserID(string id)
    {
        UnityEngine.Debug.Log("[AppsFlyer stand-in] customer user id " + id);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        StringBuilder sb = new StringBuilder("[AppsFlyer stand-in] event ").Append(eventName);
        if (eventValues != null)
        {
            foreach (KeyValuePair<string, string> pair in eventValues)
            {
                sb.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            }
        }
        UnityEngine.Debug.Log(sb.ToString());
    }
}
