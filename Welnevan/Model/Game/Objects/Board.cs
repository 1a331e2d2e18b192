/*
 * Describes a board entry: its name, seed lists, ratings, boost pool, star thresholds and layout.
 * The layout is held either as a BoardData object or as the JSON text in data.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model.Static;
using Welnevan.Model.Game.Board;

namespace Welnevan.Model.Game.Objects
{
    public class Board : CarStaticData
    {
        private BoardData boardData;

        public string data;

        public string name;

        public int[] gamesRequiredToChangeSeed;
        public List<string> regularSeeds;
        public List<string> easySeeds;
        public int position;

        public float lowRating;
        public float highRating;

        public List<int> boostPool;

        public int starPointsX = 1000;
        public int starPointsY = 2000;
        public int starPointsZ = 3000;
        public int boostPoints = int.MaxValue;

        public bool isHard;

        public List<int> boards;

        public Board()
        {
        }

        public Board(BoardData boardData)
        {
            this.boardData = boardData;
        }

        public BoardData BoardData
        {
            get
            {
                // The layout is parsed from data on first read and then cached. It stays null if
                // neither was set, and the setter replaces the cache without touching data.
                if (boardData == null && data != null)
                {
                    boardData = JSON.Parse<BoardData>(data);
                }
                return boardData;
            }
            set
            {
				boardData = value; 
			}
        }

        /// <summary>
        /// Each read builds a new StarPoints from the three thresholds, which are 1000, 2000 and
        /// 3000 unless they are changed.
        /// </summary>
        public IStarPoints StarPoints
        {
            get { return new StarPoints(starPointsX, starPointsY, starPointsZ); }
        }
    }
}
