/*
 * Records what happened in one game: boosts, continue packs, moves used and extra boosts
 * collected.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Game
{
	public class GameHistoryModel : IGameHistoryModel
	{
		private bool isSave = true;
		private int  movesUsed;

		public bool BoostUsed { get; set; }

		public bool ContinuesPackUsed { get; set; }

		public int MovesUsed
		{
			get { return movesUsed; }
			set
			{
				// Once SaveMovesUsed has run, isSave is false and any later write to MovesUsed is
				// ignored, which freezes the value.
				if (isSave)
				{
					movesUsed = value;
				}
			}
		}

		public int                  ExtraBoostsUsed { get; set; }
		public List<BoostType> ExtraBoostList  { get; set; }

		public GameHistoryModel()
		{
			ExtraBoostList = new List<BoostType>();
		}

		public void SaveMovesUsed()
		{
			isSave = false;
		}

		/// <summary>
		/// Raises the count and appends the type together, so ExtraBoostsUsed matches the length of
		/// ExtraBoostList.
		/// </summary>
		public void ExtraBoostGot(BoostType type)
		{
			ExtraBoostsUsed++;
			ExtraBoostList.Add(type);
		}
	}
}
