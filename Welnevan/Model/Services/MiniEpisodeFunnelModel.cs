/*
 * Same fields as LevelFunnelModel: a board fail count and a board position, both starting at zero.
 */
namespace Welnevan.Model.Services
{
	public class MiniEpisodeFunnelModel
	{
		public int boardFailCount = 0;
		public int boardPosition = 0;
	}
}
