/*
 * Integer codes for a pole's value, from None (0) through DiagonalChangeable (4).
 */
namespace Welnevan.Model
{
	public static class PoleValue
	{
		public const int None = 0;
		public const int Straight = 1;
		public const int Diagonal = 2;
		public const int StraightChangeable = 3;
		public const int DiagonalChangeable = 4;
	}
}
