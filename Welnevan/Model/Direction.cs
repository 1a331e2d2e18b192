/*
 * Four directions plus NONE, valued 0 to 4 in the order LEFT, DOWN, RIGHT, UP.
 */
namespace Welnevan.Model
{
	public enum Direction
	{
		NONE = 0,
		LEFT = 1,		
		DOWN = 2,
		RIGHT = 3,
		UP = 4
	}
}
