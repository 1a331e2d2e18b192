/*
 * Popup kinds with explicit, consecutive values 0 to 27, where NONE is 0, so the next free value
 * is 28.
 */
namespace Welnevan.Model
{
	public enum PopupType
	{
		NONE = 0,
		PAYMENTS = 1,
		BOOST = 2,
		CONTINUES = 3,
		LIFES = 4,
		FACEBOOK = 5,
		CONNECT = 6,
		QUIT_LEVEL = 7,
		LEVEL_WIN = 8,
		LEVEL_LOSE = 9,
		SETTINGS = 10,
		MESSAGE_CENTER = 11,
		REQUEST_ASK = 12,
		GAME_LOADER = 13,
		QUIT_APP = 14,
		RESET_LEVEL = 15,
		SPIN = 16,
		REVIEW = 17,
		PROMO = 18,
	    REWARD = 19,
        HAPPENING = 20,
        UNLOCK = 21,
        STAR_RACE = 22,
        SET_NAME = 23, 
        FREE_BOOST = 24,
        MEGABOOST = 25,
        INVITE = 26,
        FUEL = 27
    }
}
