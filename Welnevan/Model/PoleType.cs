/*
 * Integer codes for a pole's type, from None (0) through ToBlue (4).
 */
namespace Welnevan.Model
{
	public static class PoleType
	{
		public const int None = 0;
		public const int Red = 1;
		public const int Blue = 2;
		public const int ToRed = 3;
		public const int ToBlue = 4;
	}
}
