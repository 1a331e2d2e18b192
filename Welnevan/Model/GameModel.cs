/*
 * Holds a Board, exposed read-only as entity, on top of the id inherited from CarStaticData; the
 * parameterless constructor leaves board null.
 */
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Static;

namespace Welnevan.Model
{
	public class GameModel : CarStaticData
	{
		public GameModel()
		{
		}

		public GameModel(Board board) {
			this.board = board;
		}

		public Board entity {
			get {
				return board;
			}
		}

		private Board board;
	}
}
