/*
 * Returns a single GamerRank for a given level.
 */
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.RankService
{
	public interface IPlayerRankProvider
	{
		GamerRank GetRank(int level);
	}
}
