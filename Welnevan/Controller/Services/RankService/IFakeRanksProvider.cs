/*
 * Returns a list of GamerRank entries for a level number.
 */
using System.Collections.Generic;

using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.RankService
{
	public interface IFakeRanksProvider
	{
		List<GamerRank> GetRanks(int level);
	}
}
