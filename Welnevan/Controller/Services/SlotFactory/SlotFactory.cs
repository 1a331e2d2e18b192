/*
 * Pools ranking slot views so they can be reused instead of rebuilt. Init prefills one stack per
 * slot kind. Get pops a slot of the right kind, or creates one when that stack is empty, and
 * initialises it for the given container and rank. Set destroys a slot and pushes it back onto the
 * stack that matches its rank. Get works before Init, but it then always creates new slots.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Model.Game.Objects;
using System.Collections.Generic;
using Welnevan.Model.Contest;
using Welnevan.Model.Scores;
using UnityEngine;
using Welnevan.View;
using System;

namespace Welnevan.Controller.Services.SlotFactory
{
    public class SlotFactory : ISlotFactory, Initializable
    {
        /// <summary>
        /// Prefill sizes for each pool; a stack grows past its size when more slots are returned
        /// than were prefilled.
        /// </summary>
        public const int FakesCount = 3;
        public const int PlayersCount = 1;
        public const int FriendsCount = 10;
        public const int StarRaceCount = 20;

        readonly ICarServices Services;
        public readonly Stack<IRankSlot> FakeSlots = new Stack<IRankSlot>(FakesCount);
        public readonly Stack<IRankSlot> PlayerSlots = new Stack<IRankSlot>(PlayersCount);
        public readonly Stack<IRankSlot> FriendSlots = new Stack<IRankSlot>(FriendsCount);
        public readonly Stack<IStarRaceRankingSlot> StarRaceSlots = new Stack<IStarRaceRankingSlot>(StarRaceCount);

        public SlotFactory(ICarServices services)
        { Services = services; }

        public void Init()
        {
            for(int i = 0; i < FakesCount; i++)
                FakeSlots.Push(new FakeFriendRankSlot(Services));

            for(int i = 0; i < PlayersCount; i++)
                PlayerSlots.Push(new PlayerRankSlot(Services));

            for(int i = 0; i < FriendsCount; i++)
                FriendSlots.Push(new FriendRankSlot(Services));

            for(int i = 0; i < StarRaceCount; i++)
                StarRaceSlots.Push(new StarRaceRankingSlot(Services));
        }

        /// <summary>
        /// The rank's kind picks the pool: a player rank is checked first, then a fake friend, and
        /// any other rank is treated as a real friend.
        /// </summary>
        public IRankSlot Get(Transform container, GamerRank rank, int place, int totalPlaces)
        {
            if(rank.player != null)
            {
                if(PlayerSlots.Count <= 0)
                    return new PlayerRankSlot(Services).Init(container, rank, place, totalPlaces);

                else return PlayerSlots.Pop().Init(container, rank, place, totalPlaces);
            }
            else if(rank.fakeFriend != null)
            {
                if(FakeSlots.Count <= 0)
                    return new FakeFriendRankSlot(Services).Init(container, rank, place, totalPlaces);

                else return FakeSlots.Pop().Init(container, rank, place, totalPlaces);
            }
            else
            {
                if(FriendSlots.Count <= 0)
                    return new FriendRankSlot(Services).Init(container, rank, place, totalPlaces);

                else return FriendSlots.Pop().Init(container, rank, place, totalPlaces);
            }
        }

        public void Set(IRankSlot slot)
        {
            slot.Destroy();
            GamerRank rank = slot.Rank;

            if(rank.fakeFriend != null)
                FakeSlots.Push(slot);

            else if(rank.player != null)
                PlayerSlots.Push(slot);

            else
            {
                // A friend slot that is still loading goes back to the pool only when
                // OnLoadingFinished fires, so Get cannot hand it out again mid-load.
                if(slot.Loaded)
                    FriendSlots.Push(slot);
                else
                    slot.OnLoadingFinished += () => FriendSlots.Push(slot);
            }
        }

        /// <summary>
        /// Star race slots share one pool, whatever the rank kind.
        /// </summary>
        public IStarRaceRankingSlot Get(Transform container, ContestModel model, int position, ContestRewards contestRewards)
        {
            if(StarRaceSlots.Count <= 0)
                return new StarRaceRankingSlot(Services).Init(container, model, position, contestRewards);
            else return StarRaceSlots.Pop().Init(container, model, position, contestRewards);
        }

        public void Set(IStarRaceRankingSlot slot)
        {
            slot.Destroy();
            StarRaceSlots.Push(slot);
        }
    }
}
