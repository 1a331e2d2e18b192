/*
 * Rail pieces with explicit values 0 to 6: NONE, two straight pieces, then four corners.
 */
namespace Welnevan.Model
{
	public enum RailDirection
	{
		NONE = 0,
		HORIZONTAL = 1,
		VERTICAL = 2,		
		LEFT_BOTTOM = 3,	
		BOTTOM_RIGHT = 4,
		RIGHT_TOP = 5,		
		TOP_LEFT = 6
	}
}
