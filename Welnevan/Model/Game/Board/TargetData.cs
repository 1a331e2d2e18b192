/*
 * Target settings for a board: a parameter, plus an id that is passed to the base constructor.
 */
using Welnevan.Model.Static;

namespace Welnevan.Model.Game.Board
{
	public class TargetData : CarStaticData
	{
		public int parameter;

		[StringifyIgnore]
		public string type;

		public TargetData()
		{
		}

		public TargetData(int id, int parameter) : base(id)
		{
			this.parameter = parameter;
		}
	}
}
