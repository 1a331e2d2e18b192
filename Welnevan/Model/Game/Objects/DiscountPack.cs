/*
 * A product pack whose Rewards returns the rewards list and whose PackRewards holds Reward
 * objects.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Game.Objects
{
	public class DiscountPack : ProductPack, IRewardPack<Reward>
	{
		public List<Reward> PackRewards { get; set; }
		public List<int> rewards;
		public List<int> Rewards { get { return rewards; } }
	}
}
