/*
 * Aggregates per player: the summed skill points, the number of games and the number of sessions.
 */
namespace Welnevan.Model.Player
{
    public class PlayerAnalytics
    {
        public float SkillPointsSum;
        public int GamesCount;
        public int SessionCount;
    }
}
