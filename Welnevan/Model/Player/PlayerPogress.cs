/*
 * Stores one score per unlocked level. Level is the number of entries, and UnlockNextLevel appends
 * -1 as the new level's score. For example, three scores give Level 3, and one unlock makes it 4.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Player
{
    public class PlayerPogress
    {
        public List<int> scores = new List<int>();

        public int Level
        {
            get { return scores.Count; }
        }

        public void UnlockNextLevel()
        {
            scores.Add(-1);
        }
    }
}
