/*
 * A single yes/no check on whether review prompting is allowed.
 */
namespace Welnevan.Controller.Services.ReviewService
{
	public interface IReviewPolicy
	{
		bool IsAllowed();
	}
}
