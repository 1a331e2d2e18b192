/*
 * FreeBoostProgress records the current free boost id and its state. ActiveFreeBoost describes one
 * running boost by type, start time and duration.
 */
namespace Welnevan.Model.Player
{
    public class FreeBoostProgress
    {
        public int id;
        public FreeBoostState state;
    }

    public class ActiveFreeBoost
    {
        public BoostType type;
        public long startTime;
        public long duration;
    }
}
