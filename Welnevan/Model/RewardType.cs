/*
 * Reward kinds with implicit values, from NONE at 0 to FUEL at 9.
 */
namespace Welnevan.Model
{
    public enum RewardType
    {
        NONE,
        COIN,
        LIFE,
        POLICE,
        CLEAN,
        REWIND,
        JACKPOT,
        SMALL_JACKPOT,
        MEDIUM_JACKPOT,
        FUEL
    }
}
