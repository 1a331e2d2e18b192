/*
 * A timed reward event that also lists contest reward packs: ChildrenById returns contestRewards,
 * while Children holds ContestRewards objects assigned through its setter.
 */
using System.Collections.Generic;
using Welnevan.Model.Game.Board;

namespace Welnevan.Model.Game.Objects
{
	public class TimedContestEvent : TimedRewardEvent, IParent<ContestRewards>
	{
		public List<int> contestRewards;
		public List<ContestRewards> Children { get; set; }
		public List<int> ChildrenById { get { return contestRewards; } }
	}
}
