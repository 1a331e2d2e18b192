/*
 * Thin layer over the Branch SDK for init, reward loading with a status callback, sharing a
 * universal object with link properties, and redeeming credits; unlike IBranchService, Redeem here
 * takes no callback.
 */
namespace Welnevan.Controller.Services.BranchService
{
	public interface IBranchWrapper
	{
		int Credits { get; }
		void Init ();
		void LoadRewards (Branch.BranchCallbackWithStatus onRewardsChange);
		void Share (BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string message, Branch.BranchCallbackWithParams callback);
		void Redeem (int count);
	}
}
