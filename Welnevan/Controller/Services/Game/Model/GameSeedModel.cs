using UnityEngine;

namespace Welnevan.Controller.Services.Game.Model
{
    using Model;

    /// <summary>
    /// Class to hold relevant data about a new game seed
    /// </summary>
    public class GameSeedsModel : IGameSeedsModel
    {
        /// <summary>
        /// string provided by API that encodes board state
        /// </summary>
        public string Board
        {
            get;
            set;
        }

        /// <summary>
        /// Perceived difficulty rating of this board as given by API
        /// </summary>
        public float BoardRating
        {
            get;
            set;
        }

        /// <summary>
        /// Number of cars to be used in the game, as given by API 
        /// </summary>
        public int Car
        {
            get;
            set;
        }

        /// <summary>
        /// type of seed - COMMUNITY or SPECIAL
        /// </summary>
        public SeedType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Instantiates this model
        /// </summary>
        /// <param name="board">string provided by API that encodes board state</param>
        /// <param name="car">Number of cars to be used in the game, as given by API</param>
        /// <param name="type">type of seed - COMMUNITY or SPECIAL</param>
        /// <param name="seedRating">Perceived difficulty rating of this board as given by API</param>
        public GameSeedsModel(string board, int car, SeedType type, float seedRating)
        {
            // Values are stored as given. The board string, car count and rating are not validated
            // here.
            Board = board;
            this.Car = car;
            Type = type;
            // The seedRating argument becomes BoardRating, and it is the last parameter, after
            // type.
            BoardRating = seedRating;
        }
    }
}
