/*
 * Adapts Unity Ads to IAdsWrapper. Readiness and show calls go straight to Advertisement, and the
 * SDK's ShowResult is mapped to AdsShowResult before the caller's callback runs.
 */
using System;
using UnityEngine.Advertisements;

namespace Welnevan.Controller.Services.Ads {
    public class UnityAdsWrapper : IAdsWrapper {
        public bool IsReady(string id) {
            return Advertisement.IsReady(id);
        }

        public void Show(string id, Action<AdsShowResult> callback) {
            ShowOptions options = new ShowOptions();
            options.resultCallback = result => callback(Transform(result));
            Advertisement.Show(id, options);
        }

        private AdsShowResult Transform(ShowResult result) {
            switch (result) {
                case ShowResult.Failed:
                    return AdsShowResult.Failed;
                case ShowResult.Finished:
                    return AdsShowResult.Finished;
                case ShowResult.Skipped:
                    return AdsShowResult.Skipped;
                default:
                    // This throws inside the SDK callback, so the caller's callback is not
                    // reached.
                    throw new ArgumentOutOfRangeException("result", result, null);
            }
        }
    }
}
