/*
 * Maps directions coded as ints 1 to 4 to their opposite (1↔3, 2↔4) and to a rotation in degrees.
 */
namespace Welnevan.Model
{
	public static class DirectionUtils
	{
		public static Direction Invert(Direction direction) {
			int newDirection = Invert((int) direction);
			return (Direction) newDirection;
		} 

		/// <summary>
		/// Any value other than 1, 2 or 3 returns 2, so 4 maps to 2 and so does an out-of-range
		/// value such as 0.
		/// </summary>
		public static int Invert(int direction) {
			if(direction == 1) {
				return 3;
			} else if(direction == 3) {
				return 1;
			} else if(direction == 2) {
				return 4;
			} else {
				return 2;
			}
		}

		/// <summary>
		/// Angles step back by 90 per direction: 4 gives -90, 3 gives -180, 2 gives -270, and 1 or
		/// any other value gives 0.
		/// </summary>
		public static int Angle(int direction)
		{
			if(direction == 4) {
				return -90;
			} else if(direction == 3) {
				return -180;
			} else if(direction == 2) {
				return -270;
			} else {
				return 0;
			}
		}
	}
}
