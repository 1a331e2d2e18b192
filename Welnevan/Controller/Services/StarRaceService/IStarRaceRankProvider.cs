/*
 * Holds ContestModel ranks, a long LastUpdate and an int PlayerRank. Two refresh calls, OnUpdate
 * carrying the list, and a payload-free OnRankChanged event.
 */
using System;
using System.Collections.Generic;

using Welnevan.Model.Contest;

namespace Welnevan.Controller.Services.StarRaceService
{
	public interface IStarRaceRankProvider
	{
		event Action<List<ContestModel>> OnUpdate;
		event Action OnRankChanged;

		long LastUpdate { get; }
		List<ContestModel> Ranks { get; }
		int PlayerRank { get; }

		void RefreshIfShould();
		void RefreshPlayerRank();
	}
}
