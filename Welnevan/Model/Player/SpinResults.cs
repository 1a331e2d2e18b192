/*
 * Maps a spin result id to the number of times it has come up.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Player
{
    public class SpinResults
    {
        public Dictionary<int, int> idToCount = new Dictionary<int, int>();
    }
}
