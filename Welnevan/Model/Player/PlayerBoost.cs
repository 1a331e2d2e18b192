/*
 * One boost type's state within Boosts: whether it is unlocked and how many the player has.
 */
namespace Welnevan.Model.Player
{
    public class PlayerBoost
    {
        public bool Unlocked;
        public int Quantity;
    }
}
