// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not here: every ad is ready and is watched to the end.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            // This stub always returns true. Real Unity Ads returns false until an ad for the
            // placement is ready.
            return true;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[Ads stand-in] ad shown: " + placementId);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(ShowResult.Finished);
            }
        }
    }
}
