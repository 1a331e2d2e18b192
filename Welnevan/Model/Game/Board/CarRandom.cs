/*
 * Pairs a car type with a count; the Type property is read-only, while Count can be changed.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Board
{
	public class CarRandom : CarStaticData
	{
		public CarRandom()
		{
		}

		public CarRandom(int type, int count)
		{
			this.type = type;
			this.count = count;
		}

		public int type;
		public int count;

		public int Type
		{
			get { return type; }
		}

		public int Count
		{
			get { return count; }
			set { count = value; }
		}
	}
}
