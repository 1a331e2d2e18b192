/*
 * A contest reward pack: Rewards returns the raw rewards integer list, while PackRewards holds
 * NamedReward objects assigned through its setter.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Game.Objects
{
	public class ContestRewards : Welnevan.Model.Static.CarStaticData, IRewardPack<NamedReward>
	{
		public List<int> rewards;
		public string icon;
		public List<NamedReward> PackRewards { get; set; }
		public List<int> Rewards { get { return rewards; } }
	}
}
