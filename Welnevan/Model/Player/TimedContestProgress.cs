/*
 * A player's state in a timed contest: contest id, score, timestamp, state and group name.
 */
namespace Welnevan.Model.Player
{
    public class TimedContestProgress
    {
        public int id;
        public int score;
        public long timestamp;
        public TimedContestState state;
        public string groupName;
    }
}
