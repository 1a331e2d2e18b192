/*
 * Decides when to ask for a store review and records what happened. ShouldShowReview requires the
 * version, delay and level policies all to agree. The state those policies read is written here:
 * the last review time when the store page is opened, and the shown count and client version when
 * the popup appears.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.ReviewService
{
    public class ReviewService : IReviewService
    {
        private readonly ICarServices Services;
        public readonly List<IReviewPolicy> Policies;
        public int ShownTimes { get; set; }

        public ReviewService(ICarServices services)
        {
            Services = services;
            Policies = CreatePolicies();
            ShownTimes = Services.PlayerPrefsService.GetInt("review_times");
        }

        public bool ShouldShowReview()
        {
            // TrueForAll stops at the first policy that returns false, and would return true for
            // an empty list.
            return Policies.TrueForAll(policy => policy.IsAllowed());
        }

        public void ShowMarketPage()
        {
            // The time is saved before opening the store, so the 30-day delay starts even if both
            // URLs fail.
            Services.PlayerPrefsService.SaveString("last_review_time", Services.TimeService.Time.ToString());
            // If opening the market scheme throws, the same app page is opened through its web
            // address instead.
            try
            {
                OpenUrl("market://details?id=com.example.racegame");
            }
            catch
            {
                OpenUrl("http://play.google.com/store/apps/details?id=com.example.racegame");
            }
        }

        public void OnReviewPopupShown()
        {
            ShownTimes++;
            Services.PlayerPrefsService.SaveInt("review_times", ShownTimes);
            // Recording the current version blocks further prompts until the client version
            // changes.
            Services.PlayerPrefsService.SaveString("last_review_version", Services.Controller.Config.clientVersion);
        }

        /// <summary>
        /// Virtual, so a subclass can replace how the URL is opened.
        /// </summary>
        protected virtual void OpenUrl(string url)
        {
            Application.OpenURL(url);
        }

        private List<IReviewPolicy> CreatePolicies()
        {
            List<IReviewPolicy> policies = new List<IReviewPolicy>();
            policies.Add(new VersionReviewPolicy(Services));
            policies.Add(new DelayReviewPolicy(Services));
            policies.Add(new LevelReviewPolicy(Services));
            return policies;
        }
    }
}
