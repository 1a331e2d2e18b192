/*
 * Indexes boards by position and keeps a position-sorted list of the map boards. SetBoards must
 * run before GetBoard, because it builds the lookup that GetBoard reads. GetBoard returns null for
 * unknown positions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.SettingsService.Provider
{
	[LogAttributes("BoardProvider")]
	public class BoardProvider : IBoardProvider
	{
		public List<Board> SortedMapBoards { get; private set; }

		public int MaxPosition { get; private set; }

		private Dictionary<int, Board> Boards;

		public void SetBoards(Collection<Board> boards)
		{
			// Both collections are rebuilt on every call, replacing earlier contents.
			SortedMapBoards = new List<Board>(boards.Count);
			Boards = new Dictionary<int, Board>(boards.Count);

			for (int i = 0; i < boards.Count; i++)
			{
				Board board = boards[i];
				// Counts every board, including duplicates and non-positive positions, and starts
				// from whatever value an earlier call left.
				MaxPosition = Math.Max(MaxPosition, board.position);
				// The first board seen for a position wins, and later duplicates are ignored.
				if (!Boards.ContainsKey(board.position))
				{
					Boards.Add(board.position, board);

					// Boards at position 0 or below can be fetched with GetBoard but are left out
					// of the map list.
					if (board.position > 0)
					{
						SortedMapBoards.Add(board);
					}
				}
			}

			// Sorted ascending by position. For example, positions 3, 1, 2 become 1, 2, 3.
			SortedMapBoards.Sort((Board x, Board y) => x.position.CompareTo(y.position));
		}

		public Board GetBoard(int position)
		{
			Board board = null;
			// A missing position leaves board null, which callers such as FakeRanksProvider check.
			Boards.TryGetValue(position, out board);
			return board;
		}
	}
}
