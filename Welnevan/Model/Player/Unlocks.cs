/*
 * Stores the string identifiers of the items a player has unlocked.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Player
{
    public class Unlocks
    {
        public List<string> unlockedItems = new List<string>();
    }
}
