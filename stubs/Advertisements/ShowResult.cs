// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not here: how an ad ended.
namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }
}
