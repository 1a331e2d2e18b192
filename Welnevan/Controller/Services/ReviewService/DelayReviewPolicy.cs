/*
 * Allows a review prompt when no review time is stored, or when more than 30 days have passed
 * since the stored time.
 */
using System;

namespace Welnevan.Controller.Services.ReviewService
{
    public class DelayReviewPolicy : IReviewPolicy
    {
        private readonly ICarServices Services;

        public DelayReviewPolicy(ICarServices services)
        {
            Services = services;
        }

        public bool IsAllowed()
        {
            string value = Services.PlayerPrefsService.GetString("last_review_time");
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            // Compared against milliseconds, so TimeService.Time and the stored value, written by
            // ReviewService.ShowMarketPage, are in milliseconds. A non-numeric stored value makes
            // Convert.ToInt64 throw.
            return (Services.TimeService.Time - Convert.ToInt64(value)) > TimeSpan.FromDays(30).TotalMilliseconds;
        }
    }
}
