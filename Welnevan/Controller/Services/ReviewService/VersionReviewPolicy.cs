/*
 * Allows a review prompt only if the popup has not been shown in the running client version. It
 * compares the version stored by ReviewService.OnReviewPopupShown with the current one.
 */
namespace Welnevan.Controller.Services.ReviewService
{
    public class VersionReviewPolicy : IReviewPolicy
    {
        private readonly ICarServices Services;

        public VersionReviewPolicy(ICarServices services)
        {
            Services = services;
        }

        public bool IsAllowed()
        {
            return Services.PlayerPrefsService.GetString("last_review_version") != Services.Controller.Config.clientVersion;
        }
    }
}
