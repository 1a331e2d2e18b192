/*
 * A continue pack that adds oldCost and a reward pack, with Rewards returning the rewards list.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Game.Objects
{
	public class ExtendedContinuesPack : ContinuesPack, IRewardPack<Reward>
	{
		public int oldCost;
		public List<Reward> PackRewards { get; set; }
		public List<int> rewards;

		public List<int> Rewards { get { return rewards; } }
	}
}
