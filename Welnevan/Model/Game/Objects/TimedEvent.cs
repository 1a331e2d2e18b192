/*
 * A base timed event with a name, minimum level, duration and start time.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class TimedEvent : CarStaticData
	{
		public string name;
		public int minLevel;
		public long duration;
		public long startTime;
	}
}
