/*
 * Ranking entry point: a GamerRank list per level, plus Refresh.
 */
using System.Collections.Generic;

using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.RankService
{
	public interface IRankService
	{
		List<GamerRank> GetRanks(int level);
		void Refresh();
	}
}
