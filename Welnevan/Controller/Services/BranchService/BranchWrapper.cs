/*
 * Passes calls straight to the static Branch SDK. Init turns on debug mode when the Branch data
 * asks to simulate fresh installs, starts the session, and sets the user identity to the device's
 * unique identifier. Credits asks the SDK on every read.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace Welnevan.Controller.Services.BranchService {
  public class BranchWrapper : IBranchWrapper {

    public int Credits { get { return Branch.getCredits(); } }

    public void Init() {
      if (BranchData.Instance.simulateFreshInstalls) {
        Branch.setDebug();
      }
      Branch.initSession(OnUniversalObjectReceived);
      Branch.setIdentity(SystemInfo.deviceUniqueIdentifier);
    }

    public void LoadRewards(Branch.BranchCallbackWithStatus onRewardsChange) {
      Branch.loadRewards(onRewardsChange);
    }

    public void Share(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string message, Branch.BranchCallbackWithParams callback) {
      Branch.shareLink(universalObject, linkProperties, message, callback);
    }

    public void Redeem(int count) {
      Branch.redeemRewards(count);
    }

    private void OnUniversalObjectReceived(BranchUniversalObject buo, BranchLinkProperties linkProps, string error) {
    }
  }
}
