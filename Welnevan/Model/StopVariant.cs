/*
 * Integer codes for a stop's variant: 0 None, 1 WithSleep, 2 WithCapability.
 */
namespace Welnevan.Model
{
	public static class StopVariant
	{
		public const int None = 0;
		public const int WithSleep = 1;
		public const int WithCapability = 2;
	}
}
