/*
 * Decides whether ads may be shown and shows them through a wrapper, which is Unity Ads by
 * default. Eligibility and the placement id are cached after their first successful lookup. The
 * show callback forwards each result to OnResult subscribers.
 */
using System;

namespace Welnevan.Controller.Services.Ads {
    public class AdsService : IAdsService {
        private readonly ICarServices Services;

        public Action<AdsShowResult> ShowOptions;
        public IAdsWrapper Wrapper;
        private string placementId;

        private bool? isEligible;
        public event Action<AdsShowResult> OnResult;

        public AdsService(ICarServices services) {
            Services = services;
            Wrapper = new UnityAdsWrapper();
            ShowOptions = HandleShowResult;
        }

        public bool IsEligible() {
            // Payers are checked before the cache, so a change of payer type takes effect at once.
            if (Services.GameStateService.GetPayerType() == Controller.Services.GameStateService.PayerType.Payer) {
                return false;
            }

            if (isEligible != null) {
                return isEligible.Value;
            }

            // Not cached, so eligibility is checked again once the country is detected.
            if (!Services.PlayerService.CountryDetector.IsDetected) {
                return true;
            }

            var countryCode = Services.PlayerService.CountryDetector.CountryCode.ToUpper();
            // A country absent from the settings' ineligible list is eligible; the detected code
            // is upper-cased before the lookup.
            isEligible = Services.SettingsService.Content.AdsIneligible.Find(entry => entry.code == countryCode) == null;
            return isEligible.Value;
        }

        public bool IsReady() {
            return Wrapper.IsReady(GetPlacementId());
        }

        public void Show() {
            Wrapper.Show(GetPlacementId(), ShowOptions);
        }

        private void HandleShowResult(AdsShowResult result) {
            if (OnResult != null) OnResult(result);

            switch (result) {
                case AdsShowResult.Failed:
                    break;
                case AdsShowResult.Skipped:
                    break;
                case AdsShowResult.Finished:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("result", result, null);
            }
        }

        private string GetPlacementId() {
            // An empty id is fetched from settings again on each call.
            if (string.IsNullOrEmpty(placementId)) {
                placementId = Services.SettingsService.GetParameters().placementId;
            }

            return placementId;
        }
    }
}
