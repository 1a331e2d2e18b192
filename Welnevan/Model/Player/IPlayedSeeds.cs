/*
 * Settable lists of easy and regular seed strings, plus a count of games played.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Player
{
    public interface IPlayedSeeds
    {
        List<string> EasySeeds { get; set; }

        List<string> RegularSeeds { get; set; }

        int GamesPlayed { get; set; }
    }
}
