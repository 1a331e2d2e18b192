/*
 * Notification kinds with explicit values 0 to 18: NONE, three offline durations, named kinds such
 * as CHOPPER or TRAIN, refills, spins, and FULL_FUELS.
 */
namespace Welnevan.Model
{
	public enum NotificationType
	{
		NONE = 0,
		OFFLINE_FOR_DAY = 1,
		OFFLINE_FOR_THREE_DAYS = 2,
		OFFLINE_FOR_WEEK = 3,
		CHOPPER = 4,
		AMBULANCE = 5,
		GRASS = 6,
		SNOW = 7,
		TRAIN = 8,
		TRAM = 9,
		BIN = 10,
		TIRE = 11,
		BALLOON = 12,
		WRECK = 13,
		FULL_REFILL = 14,
		SINGLE_REFILL = 15,
		FIRST_FREE_SPIN = 16,
		FREE_SPIN = 17,
		FULL_FUELS = 18
	}
}
