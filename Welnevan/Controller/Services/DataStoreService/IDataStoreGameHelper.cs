/*
 * Declares game data store calls grouped by subject, most taking a type string with an optional
 * event name or int value. They cover levels, moves, score, stars, board, rating, boosts, seeds,
 * targets, tutorials, sections, lives cost and extra moves.
 */
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.DataStoreService
{
	public interface IDataStoreGameHelper
	{
		void Level (string type);
		void Level (string eventName, string type);
		void Level (string eventName, string type, int value);
		void Level (string type, int value);
		void Moves (string type, int value);
		void Score (int value);
		void Stars (int value);
		void Board (string type, string value);
		void UserRating (int boardPosition, int rating);
		void BoostBuy (BoostType boostType, int value);
		void BoostUse (BoostType boostType);
		void BoostWindow (BoostType boostType, string action, int value);
		void BoostHelper (BoostType boostType, int value);
		void SeedBoard (string type, string seed);
		void SeedCar (string type, int value);
		void Target (string type, int value);
		void Tutorial (string eventName);
		void Section (int index, int value, string type);
		/// <summary>
		/// The lives cost and extra moves calls take a level together with a count.
		/// </summary>
		void LivesCost (int level, int count);
		void AddMoves (int level, int count);
		/// <summary>
		/// Takes a board position and a list of BoostType values.
		/// </summary>
		void ExtraBoosts (int position, System.Collections.Generic.List<BoostType> extraBoostList);
	}
}
