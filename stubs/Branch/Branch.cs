// Stand-in for the Branch Unity SDK (global namespace), a deep-link and referral service that is not here: logs the calls; session and rewards answer empty.
using System.Collections.Generic;

public class Branch
{
    private Branch()
    {
    }

    public delegate void BranchCallbackWithStatus(bool changed, string error);

    public delegate void BranchCallbackWithParams(Dictionary<string, object> parameters, string error);

    public delegate void BranchCallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error);

    public static void setDebug()
    {
        Log("setDebug");
    }

    // The session starts at once with no link behind it.
    public static void initSession(BranchCallbackWithBranchUniversalObject callback)
    {
        Log("initSession");
        if (callback != null)
        {
            callback(new BranchUniversalObject(), new BranchLinkProperties(), null);
        }
    }

    public static void setIdentity(string userId)
    {
        Log("setIdentity " + userId);
    }

    // No rewards here: nothing changed, and the credits are 0.
    public static void loadRewards(BranchCallbackWithStatus callback)
    {
        Log("loadRewards");
        if (callback != null)
        {
            callback(false, null);
        }
    }

    public static int getCredits()
    {
        return 0;
    }

    public static void redeemRewards(int count)
    {
        Log("redeemRewards " + count);
    }

    public static void shareLink(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string message, BranchCallbackWithParams callback)
    {
        Log("shareLink " + (universalObject != null ? universalObject.canonicalIdentifier : "null") + ": " + message);
        if (callback != null)
        {
            callback(new Dictionary<string, object>(), null);
        }
    }

    private static void Log(string message)
    {
        UnityEngine.Debug.Log("[Branch stand-in] " + message);
    }
}
