/*
 * Pairs a helper type with a count; type is fixed after construction, while Count stays settable.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Board
{
	public class HelperData : CarStaticData
	{
		private int type;
		private int count;

		public HelperData()
		{
		}

		public HelperData(int type, int count)
		{
			this.type = type;
			this.count = count;
		}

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
