/*
 * Handles Branch referral credits and invite sharing. Init starts the Branch session and loads
 * rewards. Every reward load that goes through OnRewardsChange publishes the current credit count
 * through OnCreditsChanged. Share builds the universal object from settings on first use, reuses
 * it afterwards, and sends it with fixed invite and Facebook Messenger link properties.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.BranchService {
  public class BranchService : IBranchService {

    private readonly ICarServices Services;

    public BranchLinkProperties LinkProperties;

    public BranchUniversalObject UniversalObject;

    public IBranchWrapper Wrapper;

    public int Credits { get { return Wrapper.Credits; } }
    public event Action<int> OnCreditsChanged;

    public BranchService(ICarServices services) {
      Services = services;
      Wrapper = new BranchWrapper();
      LinkProperties = new BranchLinkProperties() {
        feature = "invite",
        channel = "Facebook Messenger"
      };
    }

    public void Init() {
      Wrapper.Init();
      Wrapper.LoadRewards(OnRewardsChange);
    }

    /// <summary>
    /// Refreshes rewards first; on a load error it reports false and redeems nothing. Otherwise it
    /// redeems, starts a reload that will raise OnCreditsChanged, and reports true without waiting
    /// for that reload.
    /// </summary>
    public void Redeem(int count, Action<bool> onComplete) {
      Wrapper.LoadRewards((changed, error) => {
        if (error != null) {
          onComplete(false);
          return;
        }
        Wrapper.Redeem(count);
        Wrapper.LoadRewards(OnRewardsChange);
        onComplete(true);
      }
      );
    }

    /// <summary>
    /// Ignores the changed flag and the error, and always publishes the current Credits.
    /// </summary>
    private void OnRewardsChange(bool changed, string error) {
      if (OnCreditsChanged != null) {
        OnCreditsChanged(Credits);
      }
    }

    public void Share() {
      BranchObject branchObject = Services.SettingsService.GetBranchObject();
      // The object is built only once, so later changes to settings do not change the shared
      // content.
      if (UniversalObject == null) {
        CreateBranchUniversalObject(branchObject);
      }
      Wrapper.Share(UniversalObject, LinkProperties, branchObject.prefixText, OnShared);
    }

    private void CreateBranchUniversalObject(Model.Game.Objects.BranchObject branchObject) {
      UniversalObject = new BranchUniversalObject() {
        contentIndexMode = 1,
        canonicalIdentifier = branchObject.id.ToString(),
        title = Services.TranslationService.Translate(branchObject.title),
        contentDescription = Services.TranslationService.Translate(branchObject.description),
        imageUrl = branchObject.imageUrl
      };
    }

    private void OnShared(Dictionary<string, object> parameters, string error) {

    }
  }
}
