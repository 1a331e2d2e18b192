/*
 * Turns game events (levels, score, moves, stars, boosts, seeds, ratings, tutorial, board and
 * section steps) into IDataStoreService.Game calls. Each public method passes a value and a
 * context array that starts with a fixed category followed by its own strings. Some calls also
 * pass a second integer. The two private SendGame overloads decide which Game form is used, and
 * LivesCost, AddMoves and ExtraBoosts call Service.Game directly.
 */
using System;
using Welnevan.Model;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.DataStoreService {

	public class DataStoreGameHelper : IDataStoreGameHelper {
		private readonly IDataStoreService Service;

		public DataStoreGameHelper (IDataStoreService service) {
			Service = service;
		}

		public void Level (String type) {
			// The one-argument and two-argument forms both fall through to overloads below with
			// value 0.
			Level (type, 0);
		}

        public void Level(String eventName, String type)
        {
            Level(eventName, type, 0);
        }

        public void Level (String eventName, String type, int value)
        {
			SendGame (value, "level", eventName, type);
		}

		public void Level (String type, int value) {
			SendGame (value, "level", type);
		}

        public void Score(int value)
        {
			SendGame (value, "score");
		}

        public void Moves(String type, int value)
        {
			SendGame (value, "moves", type);
		}

        public void Stars(int value)
        {
			SendGame (value, "stars");
        }

		public void BoostBuy (BoostType boostType, int value) {
			// Sends the bought quantity as a positive value, with the enum name of the boost as
			// the last context item.
			SendGame (value, "boostchange", "buy", boostType.ToString());
		}
        public void BoostWindow(BoostType boostType, string action, int value)
        {
            SendGame(value, "boost", "window",action, boostType.ToString());
        }

		public void BoostUse (BoostType boostType) {
			// A use is always sent as value -1, one boost spent, in the same "boostchange"
			// category as buying.
			SendGame (-1, "boostchange", "use", boostType.ToString());
		}

        public void BoostHelper(BoostType boostType, int value)
        {
            SendGame(value, "boostchange", "helper", boostType.ToString());
        }

		public void SeedBoard (string type, string seed) {
			SendGame (0, "seed", "board", type, seed);
        }

        public void UserRating(int boardPosition, int rating)
        {
			// The rating is the value, and the board position travels as a string context item.
			SendGame (rating, "board", "rating", boardPosition.ToString ());

        }

        public void SeedCar (string type, int value) {
			SendGame (value, "seed", "car", type);
        }

        public void Target(string type, int value) {
			SendGame(value, "target", type);
        }

        public void Tutorial(string eventName)
        {
			SendGame (0, "tutorial", eventName);
		}

		public void Board (string type, string value) {
			SendGame (0, "board", type, value);
		}

		public void Section (int index, int value, string type) {
			// index binds to the int-int SendGame overload, because int to int beats int to
			// object. It becomes the second integer rather than a context item.
			SendGame (value, index, "section", type);
		}

        /// <summary>
        /// Forwards two integers ahead of the context array.
        /// </summary>
        private void SendGame(int value, int secondValue, params object[] context)
        {
            Service.Game(value, secondValue, context);
        }

        private void SendGame(int value, params object[] context)
        {
            Service.Game(value, context);
        }

        public void LivesCost(int level, int count) {
			// level and count go in as two integers, followed by "board" and "livescost".
			Service.Game (level, count, "board", "livescost");
        }

        public void AddMoves(int level, int count) {
			Service.Game (level, count, "board", "addmoves");
        }

        public void ExtraBoosts(int level, List<BoostType> extraBoostList) {
			// The list size goes in as the second integer, and the list is joined with commas
			// using each enum's name. For example, [POLICE, CLEAN] becomes "POLICE,CLEAN". A null
			// list throws when Count is read.
			Service.Game (level, extraBoostList.Count, "extraboosts", String.Join(",", extraBoostList));
        }
    }
}
