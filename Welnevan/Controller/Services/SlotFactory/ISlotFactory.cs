/*
 * Initializable factory for two slot kinds, each obtained with Get into a Transform container and
 * handed back with Set: rank slots from a GamerRank with place and total, and star-race slots from
 * a ContestModel with rewards.
 */
using Welnevan.Model.Contest;
using Welnevan.Model.Scores;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.View;
using UnityEngine;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.SlotFactory
{
	public interface ISlotFactory : Initializable
	{
		IRankSlot Get(Transform container, GamerRank rank, int place, int totalPlaces);
		void Set(IRankSlot slot);

		IStarRaceRankingSlot Get(Transform container, ContestModel model, int position, ContestRewards contestRewards);
		void Set(IStarRaceRankingSlot slot);
	}
}
