/*
 * Data holder for an id and a fail counter that starts at zero.
 */
namespace Welnevan.Model.Services
{
	public class HappenningFunnelModel
	{
		public int id;
		public int failCount = 0;
	}
}
