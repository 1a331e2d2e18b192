/*
 * Holds a current value measured against a total.
 */
namespace Welnevan.Model.Game
{
	public class ProgressModel
	{
		public int Current;
		public int Total;
		public ProgressModel()
		{
		}

		public ProgressModel(int current, int total)
		{
			Current = current;
			Total = total;
		}
	}
}
