/*
 * Records a player's current value, the happening id and the happening state.
 */
namespace Welnevan.Model.Player
{
    public class HappeningProgress
    {
        public int current;
        public int id;
        public HappeningState state;
    }
}
