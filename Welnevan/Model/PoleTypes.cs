/*
 * Maps pole values 1 and 2 to the antenna prefab path and 3 and 4 to the signaling prefab path;
 * any other value returns null.
 */
namespace Welnevan.Model
{
	public static class PoleTypes
	{
		public static string GetPole(int value) {
			switch(value) {
			case 1: 
			case 2:
				return "Antenna/Antenna.prefab";
			case 3:
			case 4:
				return "sygnaling/sygnaling.prefab";
			default:
				return null;
			}
		}

		public const int MAX_STAGES = 3;
	}
}
