/*
 * Applies rewards to the game state: one-time boost unlock bonuses, spin-wheel prizes and
 * continues-pack contents. AddItem maps each RewardType to changes in coins, boost counts, lives
 * or fuel, and the spin and pack entry points compute counts and delegate to it. GetRewards and
 * TrimLockedRewards filter configured reward lists, dropping rewards tied to boosts not yet
 * unlocked, or fuel rewards when no contest is running.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.RewardService
{
    public class RewardService : IRewardService
    {
        private readonly ICarServices Services;

        public RewardService(ICarServices services)
        {
            Services = services;
        }

        public void AddBoostRewardIfShould(BoostType type)
        {
            // The bonus is granted only once per boost type, tracked by name in unlockedItems.
            if (ShouldAddReward(type))
            {
                AddReward(type);
            }
        }

        public void AddSpinReward(SpinReward reward, SpinResult result)
        {
            // Any result other than Default doubles the prize. For example, quantity 5 becomes 10.
            int count = (result == SpinResult.Default) ? reward.quantity : reward.quantity * 2;
            AddItem(reward.Type, count, GaItemType.Spin, "Spin");
        }

        /// <summary>
        /// Reward types with no case here, such as NONE, change nothing.
        /// </summary>
        public void AddItem(RewardType type, int count, GaItemType itemType, string itemId)
        {
            switch (type)
            {
                // Analytics and the data store see the delta, while game state receives the new
                // total.
                case RewardType.COIN:
                    Services.AnalyticsService.Helper.CoinsReward(count, itemType, itemId);
                    Services.DataStoreService.CoinsChange(count);
                    Services.GameStateService.SetCoinsAndDispatch(Services.GameStateService.GameState.stats.coins + count);
                    break;
                case RewardType.POLICE:
                case RewardType.CLEAN:
                case RewardType.REWIND:
                    // Each of these three reward types maps to the boost of the same name, so NONE
                    // is not produced here.
                    BoostType boostType = GetBoostType(type);
                    Services.GameStateService.SetBoost(boostType, Services.GameStateService.GameState.boosts.GetBoostCount(boostType) + count);
                    break;
                case RewardType.LIFE:
                    Services.AnalyticsService.Helper.LifeReward(count, itemType, itemId);
                    // Unlike a capped add, this can raise lives above the usual maximum.
                    Services.LifeService.AddLifesWithoutLimit(count);
                    break;
                // Adds count to each of the three boosts. For example, count 1 gives +1 clean, +1
                // police and +1 rewind.
                case RewardType.JACKPOT:
                    Services.GameStateService.SetBoost(BoostType.CLEAN, Services.GameStateService.GameState.boosts.GetBoostCount(BoostType.CLEAN) + count);
                    Services.GameStateService.SetBoost(BoostType.POLICE, Services.GameStateService.GameState.boosts.GetBoostCount(BoostType.POLICE) + count);
                    Services.GameStateService.SetBoost(BoostType.REWIND, Services.GameStateService.GameState.boosts.GetBoostCount(BoostType.REWIND) + count);
                    break;
                case RewardType.SMALL_JACKPOT:
                    // Triples the count into rewind. For example, count 2 gives +6 rewind.
                    Services.GameStateService.SetBoost(BoostType.REWIND, Services.GameStateService.GameState.boosts.GetBoostCount(BoostType.REWIND) + 3 * count);
                    break;
                case RewardType.MEDIUM_JACKPOT:
                    // For example, count 1 gives +2 rewind and +1 clean.
                    Services.GameStateService.SetBoost(BoostType.REWIND, Services.GameStateService.GameState.boosts.GetBoostCount(BoostType.REWIND) + 2 * count);
                    Services.GameStateService.SetBoost(BoostType.CLEAN, Services.GameStateService.GameState.boosts.GetBoostCount(BoostType.CLEAN) + count);
                    break;
                case RewardType.FUEL:
                    // Fuel is also added without a limit.
                    Services.Fuel.AddFuelWithoutLimit(count);
                    break;
            }
        }

        private BoostType GetBoostType(RewardType type)
        {
            switch (type)
            {
                case RewardType.CLEAN: return BoostType.CLEAN;
                case RewardType.REWIND: return BoostType.REWIND;
                case RewardType.POLICE: return BoostType.POLICE;
                default: return BoostType.NONE;
            }
        }

        public void AddRewards(ExtendedContinuesPack pack)
        {
            List<Reward> rewards = GetRewards(pack);
            for (int i = 0; i < rewards.Count; i++)
            {
                AddItem(rewards[i].Type, rewards[i].quantity, GaItemType.ContinuesPack, pack.name);
            }
        }

        public List<Reward> GetRewards(ExtendedContinuesPack extendedContinuesPack)
        {
            // The settings list is copied, so trimming never alters the configured rewards.
            List<Reward> copy = new List<Reward>(Services.SettingsService.GetContinuesPackRewards(extendedContinuesPack));
            TrimLockedRewards(copy);
            // Life rewards are dropped only when something else remains. For example, [COIN, LIFE]
            // becomes [COIN], while [LIFE] alone is kept.
            if (copy.Count > 1)
            {
                copy.RemoveAll(reward => EnumCaster.ToEnum(reward.type, RewardType.NONE) == RewardType.LIFE);
            }
            return copy;
        }

        public void TrimLockedRewards<T>(List<T> rewards) where T : Reward
        {
            bool isCleanLocked = !Services.GameStateService.GameState.boosts.IsUnlocked(BoostType.CLEAN);
            bool isPoliceLocked = !Services.GameStateService.GameState.boosts.IsUnlocked(BoostType.POLICE);
            bool isRewindLocked = !Services.GameStateService.GameState.boosts.IsUnlocked(BoostType.REWIND);
            // Fuel counts as locked whenever there is no active contest.
            bool isFuelLocked = Services.MiniEpisode.Manager.Contest == null;

            // Reward types that cannot be parsed become NONE, which IsLocked never treats as
            // locked, so they stay in the list.
            rewards.RemoveAll(reward => IsLocked(isCleanLocked, isPoliceLocked, isRewindLocked, isFuelLocked, EnumCaster.ToEnum(reward.type, RewardType.NONE)));
        }

        private void AddReward(BoostType type)
        {
            int count = Services.SettingsService.GetParameters().boostUnlockBonus;
            // Recording the name here is what makes ShouldAddReward return false next time.
            Services.GameStateService.GameState.unlocks.unlockedItems.Add(type.ToString());
            Services.GameStateService.SetBoost(type, Services.GameStateService.GameState.boosts.GetBoostCount(type) + count);
            Services.DataStoreService.GameHelper.BoostHelper(type, count);
        }

        private bool ShouldAddReward(BoostType type)
        {
            return !Services.GameStateService.GameState.unlocks.unlockedItems.Contains(type.ToString());
        }

        private bool IsLocked(bool isCleanLocked, bool isPoliceLocked, bool isRewindLocked, bool isFuelLocked, RewardType rewardType)
        {
            // Each jackpot is tied to one boost only: JACKPOT to police, MEDIUM_JACKPOT to clean
            // and SMALL_JACKPOT to rewind, even though JACKPOT also grants clean and rewind.
            return
                (isCleanLocked && rewardType == RewardType.CLEAN) ||
                    (isPoliceLocked && rewardType == RewardType.POLICE) ||
                    (isRewindLocked && rewardType == RewardType.REWIND) ||
                    (isPoliceLocked && rewardType == RewardType.JACKPOT) ||
                    (isCleanLocked && rewardType == RewardType.MEDIUM_JACKPOT) ||
                    (isRewindLocked && rewardType == RewardType.SMALL_JACKPOT) ||
                    (isFuelLocked && rewardType == RewardType.FUEL);
        }
    }
}
