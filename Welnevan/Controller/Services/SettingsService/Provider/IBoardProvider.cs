/*
 * Board lookup: SetBoards takes a Collection, GetBoard takes a position, and MaxPosition and
 * SortedMapBoards expose the upper position and a sorted List.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.SettingsService.Provider
{
	public interface IBoardProvider
	{
		int MaxPosition { get; }

		List<Board> SortedMapBoards { get; }

		void SetBoards(Collection<Board> boards);
		Board GetBoard(int position);
	}
}
