using System;
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.GameStateService
{
    public class EditorGameStateService : IGameStateService
    {
        public EditorGameStateService()
        {
            GameState = new GameState();
            GameState.boosts.SetBoostCount(BoostType.CLEAN, int.MaxValue);
            GameState.boosts.Unlock(BoostType.CLEAN);

            GameState.boosts.SetBoostCount(BoostType.POLICE, int.MaxValue);
            GameState.boosts.Unlock(BoostType.POLICE);

            GameState.boosts.SetBoostCount(BoostType.REWIND, int.MaxValue);
            GameState.boosts.Unlock(BoostType.REWIND);
        }

        public event Action OnGameStateSet;
        public event Action<int> OnCoinsChanged;
        public event Action<BoostType, int> OnBoostChanged;
        public event Action<int> OnLifesChanged;
        public event Action<int> OnFuelsChanged;

        public event Action<int, GameStateChangeSource> OnLevelChanged;
        public event Action<int, int> OnScoreImproved;
        public event Action<decimal> OnMoneySpendChanged;

        public int Level => 0;
        public GameState GameState { get; private set; }

        /// <summary>
        /// Returns a fresh state without storing it, so GameState keeps the one built in the
        /// constructor.
        /// </summary>
        public GameState CreateGameState()
        {
            return new GameState();
        }

        public void BoostUsed(BoostType type, bool shouldSendEvents)
        {
        }

        /// <summary>
        /// Ignores both the stored boosts and the requested type.
        /// </summary>
        public int GetBoostCount(BoostType type)
        {
            return int.MaxValue;
        }

        public bool HasCoins(int cost)
        {
            return true;
        }

        public void Load()
        {
        }

        public void Save()
        {
        }

        public void Replace(GameState gameState)
        {
        }

        public void SetBoost(BoostType type, int value)
        {
        }

        public void SetCoinsAndSynchronize(int value)
        {
        }

        public void SetLifes(int value, bool shouldIncreaseVersion)
        {
        }

        public void SetLevelAndDispatch(int value)
        {
        }

        public void SetFuelsAndDispatch(int value)
        {
        }

        public void SetScore(int value, int position)
        {
        }

        public string GetVersion()
        {
            return "";
        }

        public void SetLifesAndDispatch(int value)
        {
        }

        public void SetCoinsAndDispatch(int value)
        {
        }

        public void ReplaceScoresAndDispatchIfLevelChange(List<int> scores)
        {
        }

        public void SetMoneySpend(decimal value)
        {
        }

        public PayerType GetPayerType()
        {
            return PayerType.NonPayer;
        }

        public void SetHappeningScore(int score, int position)
        {
        }

        public void Fix()
        {
        }

        public void AddRating(float rating)
        {
        }

        public int GetRating()
        {
            return 0;
        }

        public void IncreaseMoneySpend(decimal value)
        {
        }
    }
}
