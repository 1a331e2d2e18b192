/*
 * Holds a score entry's name, count, type and points, each exposed through a read-only property.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Objects
{
	public class Score : CarStaticData
	{
		public string name;
		public int    count;

		public string type;

		public int points;

		public string Name
		{
			get { return name; }
		}

		public int Count
		{
			get { return count; }
		}

		public string Type
		{
			get { return type; }
		}

		public int Points
		{
			get { return points; }
		}
	}
}
