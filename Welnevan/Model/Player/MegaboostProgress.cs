/*
 * MegaboostProgress holds the current megaboost id and state. ActiveMegaboost describes one
 * running megaboost by type, start time and duration.
 */
namespace Welnevan.Model.Player
{
    public class MegaboostProgress
    {
        public int id;
        public MegaboostState state;
    }

    public class ActiveMegaboost
    {
        public BoostType type;
        public long startTime;
        public long duration;
    }
}
