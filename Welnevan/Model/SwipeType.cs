/*
 * Swipe kinds valued 0 to 4 in the order LEFT, RIGHT, UP, DOWN, unlike Direction, so a cast by
 * value turns DOWN (4) into Direction.UP.
 */
namespace Welnevan.Model
{
	public enum SwipeType
	{
		NONE = 0,
		LEFT = 1,
		RIGHT = 2,
		UP = 3,
		DOWN = 4
	}
}
