/*
 * Car state kinds with explicit values 0 to 7, where NONE is 0.
 */
namespace Welnevan.Model
{
	public enum CarStateTypes
	{
		NONE = 0,
        RANDOM_COLOR = 1,
		RANDOM_DIRECTION = 2,
		SLEEP = 3,
		BLOCKED = 4,
		POLICE_LIGHT = 5,
		TARPAULIN = 6,
		FLAME = 7
	}
}
