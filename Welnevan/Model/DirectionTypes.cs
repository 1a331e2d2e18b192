/*
 * Integer copies of the Direction enum values, for code that handles directions as plain ints;
 * each one is cast from Direction, so it always matches it.
 */
namespace Welnevan.Model
{
	public static class DirectionTypes
	{
		public const int NONE = (int)Direction.NONE;
		public const int LEFT = (int)Direction.LEFT;
		public const int DOWN = (int)Direction.DOWN;
		public const int RIGHT = (int)Direction.RIGHT;
		public const int UP = (int)Direction.UP;
	}
}
