/*
 * Counts review popup showings, decides whether to show one, and opens the market page.
 */
namespace Welnevan.Controller.Services.ReviewService
{
	public interface IReviewService 
	{
		int ShownTimes { get; }

		bool ShouldShowReview();
		void ShowMarketPage();
		void OnReviewPopupShown();
	}
}
