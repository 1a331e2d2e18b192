/*
 * Data holder for a board fail count and a board position, both starting at zero.
 */
namespace Welnevan.Model.Services
{
	public class LevelFunnelModel
	{
		public int boardFailCount = 0;
		public int boardPosition = 0;
	}
}
