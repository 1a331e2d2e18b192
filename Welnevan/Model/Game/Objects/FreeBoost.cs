/*
 * A timed event carrying a boost type, free and prolong durations and a prolong cost.
 */
using Welnevan.Model.Game.Board;
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class FreeBoost : TimedEvent
	{
		public BoostType boostType;
		public long      freeDuration;
		public long      prolongDuration;
		public int       prolongCost;
	}
}
