/*
 * Pairs a player id with an integer score.
 */
namespace Welnevan.Model.Player
{    
    public class VerifiedScore
    {
        public string Id;
        public int Score;
    }
}
