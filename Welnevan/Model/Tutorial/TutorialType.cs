/*
 * Tutorial kinds with implicit values from NONE at 0 to REWIND_BOOST at 15, so inserting a member
 * shifts every value after it.
 */
namespace Welnevan.Model.Tutorial
{
	public enum TutorialType
	{
		NONE,
		DEFAULT,
        POLICE_BOOST,
		JOKER_BOOST,
		CLOWN_BOOST,
		NEXT_CAR,
		EMPTY_TARGET,
        AMBULANCE,
        GARAGE,
        FTUE_FIRST,
        FTUE_SECOND,
        FTUE_THIRD,
        FTUE_FOURTH,
        FTUE_FIFTH,
        CLEAN_BOOST,
        REWIND_BOOST,
	}
}
