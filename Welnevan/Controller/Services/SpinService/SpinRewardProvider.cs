/*
 * Prepares the rewards shown on the spin wheel and draws one of them. GetRewards copies the
 * configured rewards, lets the reward service trim locked ones, keeps one reward per position and
 * sorts the result by position.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.SpinService
{
    public class SpinRewardProvider : ISpinRewardProvider
    {
        readonly ICarServices Services;
        public IRewardPicker Picker;

        public SpinRewardProvider(ICarServices services)
        {
            Services = services;
            Picker = new RewardPicker();
        }

        public IList<SpinReward> GetRewards()
        {
            var result = new List<SpinReward>(Services.SettingsService.GetRewards());
            Services.RewardService.TrimLockedRewards(result);

            result = GetMostImportantRewards(result);
            result.Sort((SpinReward a, SpinReward b) => a.position.CompareTo(b.position));

            return result;
        }

        /// <summary>
        /// Draw counts come from the game state, so they persist with it between draws.
        /// </summary>
        public int DrawReward(IList<SpinReward> rewards)
        { return Picker.Pick(rewards, Services.GameStateService.GameState.spins.idToCount); }

        /// <summary>
        /// For each position, keeps the reward with the highest importance; on a tie, the one seen
        /// first stays. Example: two rewards at position 2 with importance 1 and 3 leave only the
        /// second.
        /// </summary>
        private List<SpinReward> GetMostImportantRewards(List<SpinReward> rewards)
        {
            var mostImportant = new List<SpinReward>();
            for(int i = 0; i < rewards.Count; i++)
            {
                var reward = rewards[i];
                int reward4Position = mostImportant.FindIndex(r => r.position == reward.position);

                if(reward4Position < 0)
                    mostImportant.Add(reward);
                else if(mostImportant[reward4Position].importance < reward.importance)
                    mostImportant[reward4Position] = reward;
            }

            return mostImportant;
        }
    }
}
