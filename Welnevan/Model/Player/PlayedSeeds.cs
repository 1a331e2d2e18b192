/*
 * ComplexPlayedSeeds keeps only a game count. PlayedSeeds implements IPlayedSeeds with easy and
 * regular seed lists, which the constructor creates empty so callers can add to them without null
 * checks.
 */
using System.Collections.Generic;

namespace Welnevan.Model.Player
{
    public class ComplexPlayedSeeds
    {
        public int gamesPlayed;
    }

    public class PlayedSeeds : IPlayedSeeds
    {
        public List<string> EasySeeds { get; set; }
        public List<string> RegularSeeds { get; set; }
        public int GamesPlayed { get; set; }

        public PlayedSeeds()
        {
            EasySeeds = new List<string>();
            RegularSeeds = new List<string>();
        }
    }
}
