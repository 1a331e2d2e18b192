/*
 * Pairs a friend's id with a level, where the level is stored as a string.
 */
namespace Welnevan.Model.Player
{    
    public class VerifiedFriend
    {
        public string Id;
        public string Level;
    }
}
