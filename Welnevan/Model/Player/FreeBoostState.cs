/*
 * Free boost states where NONE is -1, so default(FreeBoostState), which is 0, equals Intro.
 */
namespace Welnevan.Model.Player
{
	public enum FreeBoostState
	{
		NONE = -1,
		Intro = 0,
		Prolong = 1,
		ProlongShown = 2,
		Ended = 3
	}
}
