// Stand-in for the Branch Unity SDK (global namespace), a deep-link and referral service: the links shared and each install's
// referral credits are kept with the service's data (branch/ in AwsStandIn.DataPath), the install's id in the player's data
// folder. A first start with WELNEVAN_BRANCH_LINK naming a shared link is an install referred by the link's sharer: one
// credit to him. setIdentity only logs: every stand-in device has the same deviceUniqueIdentifier.
using System;
using System.Collections.Generic;
using System.IO;
using Amazon;

public class Branch
{
    private static string install;
    private static int credits;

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

    // The session starts at once, with the link behind the start if any.
    public static void initSession(BranchCallbackWithBranchUniversalObject callback)
    {
        Log("initSession");
        var file = Path.Combine(UnityEngine.Application.persistentDataPath, "branch-install.txt");
        var fresh = !File.Exists(file);
        if (fresh)
        {
            File.WriteAllText(file, Guid.NewGuid().ToString("N"));
        }
        install = File.ReadAllText(file);
        credits = 0;
        var universalObject = new BranchUniversalObject();
        var link = Path.Combine(AwsStandIn.Folder("branch", "links"), AwsStandIn.SafeName(Environment.GetEnvironmentVariable("WELNEVAN_BRANCH_LINK")));
        if (File.Exists(link))
        {
            var sharer = File.ReadAllLines(link);
            universalObject.canonicalIdentifier = sharer[1];
            if (fresh)
            {
                Log("install referred by " + sharer[0]);
                SaveCredits(sharer[0], StoredCredits(sharer[0]) + 1);
            }
        }
        if (callback != null)
        {
            callback(universalObject, new BranchLinkProperties(), null);
        }
    }

    public static void setIdentity(string userId)
    {
        Log("setIdentity " + userId);
    }

    // The install's credits as the service keeps them; changed when they differ from those loaded before.
    public static void loadRewards(BranchCallbackWithStatus callback)
    {
        var loaded = StoredCredits(install);
        var changed = loaded != credits;
        credits = loaded;
        Log("loadRewards " + credits);
        if (callback != null)
        {
            callback(changed, null);
        }
    }

    public static int getCredits()
    {
        return credits;
    }

    // Spends that many credits, as many as there are.
    public static void redeemRewards(int count)
    {
        Log("redeemRewards " + count);
        credits = Math.Max(0, StoredCredits(install) - count);
        SaveCredits(install, credits);
    }

    public static void shareLink(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string message, BranchCallbackWithParams callback)
    {
        var link = Guid.NewGuid().ToString("N").Substring(0, 12);
        var identifier = universalObject != null ? universalObject.canonicalIdentifier : "null";
        File.WriteAllLines(Path.Combine(AwsStandIn.Folder("branch", "links"), link), new[] { install, identifier });
        Log("shareLink " + identifier + ": " + message + " (link " + link + ")");
        if (callback != null)
        {
            callback(new Dictionary<string, object> { { "sharedLink", link } }, null);
        }
    }

    private static int StoredCredits(string id)
    {
        var file = Path.Combine(AwsStandIn.Folder("branch", "credits"), AwsStandIn.SafeName(id));
        return File.Exists(file) ? int.Parse(File.ReadAllText(file)) : 0;
    }

    private static void SaveCredits(string id, int count)
    {
        File.WriteAllText(Path.Combine(AwsStandIn.Folder("branch", "credits"), AwsStandIn.SafeName(id)), count.ToString());
    }

    private static void Log(string message)
    {
        UnityEngine.Debug.Log("[Branch stand-in] " + message);
    }
}
