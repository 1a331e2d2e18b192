/*
 * A timed reward event that adds a list of board numbers.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Game.Objects
{
	public class Happening : TimedRewardEvent
	{
		public List<int> boards;
	}
}
