/*
 * Records a player's current value, the mini episode id and the episode state.
 */
namespace Welnevan.Model.Player
{
    public class MiniEpisodeProgress
    {
        public int current;
        public int id;
        public MiniEpisodeState state;
    }
}
