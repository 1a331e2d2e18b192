using UnityEngine;

namespace Welnevan.Controller.Services.Game.Model
{
    /// <summary>
    /// Data class to hold star point information about the given seed
    /// </summary>
    public class StarPoints : IStarPoints
    {
        /// <summary>
        /// X, Y and Z hold the one-, two- and three-star score thresholds. The constructor stores
        /// them without checking that they ascend.
        /// </summary>
        public int X { get; set; }
        public int Y { get; set; }
        public int Z { get; set; }

        /// <summary>
        /// Instantiates a particular set of star point information
        /// </summary>
        /// <param name="starPointsX">Score for one star </param>
        /// <param name="starPointsY">Score for two stars</param>
        /// <param name="starPointsZ">Score for three stars</param>
        public StarPoints(int starPointsX, int starPointsY, int starPointsZ)
        {
            X = starPointsX;
            Y = starPointsY;
            Z = starPointsZ;
        }
    }
}
