/*
 * Score sources with explicit values 0 to 18. Some names match TARGETS members but the numbers
 * differ, so a cast between the two goes by number, not by name: TRAIN is 4 here but Train is 2 in
 * TARGETS.
 */
namespace Welnevan.Model
{
	public enum ScoreType
	{
		CAR = 0,
		BLOCKER = 1,
        WAKES = 2,
        AMBULANCE = 3,
        TRAIN = 4,
        TRAM = 5,
        SNOW = 6,
        CHOPPER = 7,
        SMOG = 8,
        GRASS = 9,
        BIN = 10,
        TIRE = 11,
        BALLOON = 12,
        WRECK = 13,
        RUN_CAR = 14,
        STAKE = 15,
        RUSH_HOUR = 16,
		TARPAULIN = 17,
		COLOR_TARGET = 18
	}
}
