/*
 * Per-level GamerRank list, with a separate parameterless Refresh call.
 */
using System.Collections.Generic;

using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.RankService
{
	public interface IFriendRanksProvider
	{
		void Refresh();
		List<GamerRank> GetRanks(int level);
	}
}
