/*
 * Boost kinds with explicit values 0 to 5, where NONE is 0.
 */
namespace Welnevan.Model
{
	public enum BoostType
	{
		NONE = 0,
		POLICE = 1,
		CLEAN = 2,
		REWIND = 3,
		MEGAPOLICE = 4,
		JOKER = 5
	}
}
