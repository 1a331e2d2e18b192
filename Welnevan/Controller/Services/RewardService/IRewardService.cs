/*
 * Grants rewards of four kinds: boost rewards when warranted, spin rewards with their result,
 * single items with analytics item metadata, and continues-pack contents. GetRewards returns a
 * pack's rewards as a list. TrimLockedRewards returns nothing, so any trimming alters the caller's
 * list.
 */
using System.Collections.Generic;

using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Controller.Services.AnalyticsService;

namespace Welnevan.Controller.Services.RewardService
{
	public interface IRewardService
	{
		void AddBoostRewardIfShould(BoostType type);
		void AddSpinReward(SpinReward reward, SpinResult result);
		void AddItem(RewardType type, int count, GaItemType itemType, string itemId);
		void AddRewards(ExtendedContinuesPack pack);
		List<Reward> GetRewards(ExtendedContinuesPack extendedContinuesPack);
		void TrimLockedRewards<T>(List<T> rewards) where T : Reward;
	}
}
