/*
 * Contract for the player's persistent game state. It can create, load and save a GameState, and
 * it exposes the current level. It changes coins, lives, fuel, boosts, level, scores and money
 * spent. Its events announce changes to these values, with the level change also giving its
 * source.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.GameStateService
{
    /// <summary>
    /// Groups players by payment. GetPayerType returns one of these values, and All is a value of
    /// its own beside Payer and NonPayer.
    /// </summary>
    public enum PayerType
    {
        All,
        Payer,
        NonPayer
    }
    
    public interface IGameStateService
    {
        event Action OnGameStateSet;
        
        event Action<int> OnCoinsChanged;
        
        event Action<BoostType, int> OnBoostChanged;

        event Action<int> OnLifesChanged;

        event Action<int> OnFuelsChanged;
        
        event Action<int, GameStateChangeSource> OnLevelChanged;

        /// <summary>
        /// This event carries two integers.
        /// </summary>
        event Action<int, int> OnScoreImproved;
        
        event Action<decimal> OnMoneySpendChanged;


        #region PROPS

        int Level { get; }

        GameState GameState { get; }

        #endregion

        GameState CreateGameState();
        
        void Load();

        void Save();

        void SetCoinsAndSynchronize(int value);

        void SetLifesAndDispatch(int value);

        void SetFuelsAndDispatch(int value);

        /// <summary>
        /// SetBoost writes a count for a boost type, while BoostUsed takes a flag that says whether
        /// events should be sent.
        /// </summary>
        void SetBoost(BoostType type, int value);

        int GetBoostCount(BoostType type);
        
        void BoostUsed(BoostType type, bool shouldSendEvents);

        /// <summary>
        /// Answers whether the coins cover the given cost, without spending them.
        /// </summary>
        bool HasCoins(int cost);

        void SetLevelAndDispatch(int index);
        
        /// <summary>
        /// A score is stored together with a position index.
        /// </summary>
        void SetScore(int score, int position);
        
        void SetMoneySpend(decimal value);
        
        void IncreaseMoneySpend(decimal value);
        
        void SetCoinsAndDispatch(int value);
        
        void ReplaceScoresAndDispatchIfLevelChange(List<int> scores);
        
        void AddRating(float rating);

        PayerType GetPayerType();
        
        int GetRating();
    }
}
