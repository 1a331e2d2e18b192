/*
 * A timed event with a boost type, an extension time and an extension cost.
 */
using Welnevan.Model.Game.Board;

namespace Welnevan.Model.Game.Objects
{
	public class Megaboost : TimedEvent
	{
		public BoostType boostType;
		public long      extensionTime;
		public int       extensionCost;
	}
}
