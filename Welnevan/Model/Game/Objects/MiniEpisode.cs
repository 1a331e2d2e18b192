/*
 * A timed reward event with board, first-reward and second-reward lists.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Game.Objects
{
	public class MiniEpisode : TimedRewardEvent
	{
		public List<int> boards;
		public List<int> firstRewards;
		public List<int> secondRewards;
	}
}
