/*
 * A timed event that is also a reward pack, with Rewards returning the rewards list.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Game.Objects
{
	public class TimedRewardEvent : TimedEvent, IRewardPack<NamedReward>
	{
		public List<NamedReward> PackRewards { get; set; }
		public List<int> rewards;

		public List<int> Rewards { get { return rewards; } }
	}
}
