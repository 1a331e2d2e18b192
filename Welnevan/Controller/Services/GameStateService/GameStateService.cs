/*
 * Owns the player's live game state and keeps it persisted and observable. Load restores the state
 * from local storage, falls back to an encrypted player-prefs copy, and finally creates a default
 * state, raising OnGameStateSet once on whichever path succeeds. Most other members read GameState
 * directly, so Load or CreateGameState must run before them. Save writes both copies and also runs
 * whenever the app pauses. Setters change the state and then raise the matching change event, so
 * listeners see the new value.
 */
using System;
using GameAnalyticsSDK;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Player;
using UnityEngine;

namespace Welnevan.Controller.Services.GameStateService
{
    public class GameStateService : IGameStateService
    {
        private readonly ICarServices Services;

        public GameStateService(ICarServices services)
        {
            Services = services;
            // Subscribing here makes every pause persist the state; Save returns early while no
            // state is loaded.
            Services.AppStateService.OnApplicationPause += Save;
        }

        public GameState GameState { get; private set; }
        public event Action OnGameStateSet;

        public event Action<int> OnCoinsChanged;
        public event Action<BoostType, int> OnBoostChanged;
        public event Action<int> OnLifesChanged;
        public event Action<int> OnFuelsChanged;

        public event Action<int, GameStateChangeSource> OnLevelChanged;
        /// <summary>
        /// Clamped to the board provider's maximum position, so progress past the last board still
        /// reports the last one.
        /// </summary>
        public int Level => Math.Min(GameState.playerProgress.Level, Services.SettingsService.BoardProvider.MaxPosition);
        public event Action<int, int> OnScoreImproved;
        public event Action<decimal> OnMoneySpendChanged;

        /// <summary>
        /// Builds a starting state from settings: start coins, full lives and fuels, the first
        /// level unlocked and first login set to now. It replaces any current state and raises
        /// OnGameStateSet itself, which is why Load does not raise it again on this path.
        /// </summary>
        public GameState CreateGameState()
        {
            GameState = new GameState();
            GameState.stats.lastRefillTime = 0;

            GameState.stats.coins = Services.SettingsService.GetParameters().startCoins;
            GameState.stats.lifes = Services.SettingsService.GetParameters().maxLifes;
            GameState.stats.fuels = Services.SettingsService.GetParameters().maxFuels;

            GameState.playerProgress.UnlockNextLevel();
            GameState.stats.firstLogin = Services.TimeService.Time;

            OnGameStateSet?.Invoke();

            return GameState;
        }

        public void Load()
        {
            GameState = Services.LocalStorageService.Load<GameState>();

            if (GameState == null)
            {
                Services.AnalyticsService.ErrorEvent(GAErrorSeverity.Info, "LocalStorage GameState is null");
                // The fallback copy that Save writes under the gs key.
                string encryptedData = Services.PlayerPrefsService.GetEncryptedString("gs");
                if (!string.IsNullOrEmpty(encryptedData))
                {
                    GameState = JSON.Parse<GameState>(encryptedData);
                }

                if (GameState == null)
                {
                    Services.AnalyticsService.ErrorEvent(GAErrorSeverity.Info, "LocalStorage and PlayerPrefs GameState is null");
                    CreateGameState();
                }
                else
                {
                    OnGameStateSet?.Invoke();
                }
            }
            else
            {
                OnGameStateSet?.Invoke();
            }
        }

        public void Save()
        {
            if (GameState == null)
            {
                return;
            }

            var time = Services.TimeService.Time;
            // The key includes the time so that the start and finish measurements share the same
            // key.
            Services.MeasureService.Start("GameState:Save:" + time);
            Services.LocalStorageService.Save(GameState);
            // The second copy is kept so Load has a fallback when local storage returns nothing.
            Services.PlayerPrefsService.SaveEncryptedString("gs", JSON.Stringify(GameState));
            PlayerPrefs.Save();
            Services.MeasureService.Finish("GameState:Save:" + time);
        }

        public void SetBoost(BoostType type, int value)
        {
            SetBoostAndDispatch(type, value);
        }

        public int GetBoostCount(BoostType type)
        {
            return GameState.boosts.GetBoostCount(type);
        }

        public void BoostUsed(BoostType type, bool shouldSendEvents)
        {
            // Decrements the stored count by one and dispatches the new count through
            // OnBoostChanged.
            SetBoostAndDispatch(type, GameState.boosts.GetBoostCount(type) - 1);
            if (shouldSendEvents)
            {
                Services.AnalyticsService.DesignEvent(GaEvent.BoostUse, type.ToString(), Services.PlayService.Position.ToD4String());
                Services.DataStoreService.GameHelper.BoostUse(type);
            }
        }

        public bool HasCoins(int coins)
        {
            // Equal amounts pass; for example, 100 coins covers a cost of 100.
            return GameState.stats.coins >= coins;
        }

        public void SetCoinsAndSynchronize(int value)
        {
            SetCoinsAndDispatch(value);
            Services.SynchronizeService.SynchronizeIfConnected();
        }

        /// <summary>
        /// Unlocks the next level in progress, then reports the given value with the default
        /// source; the value itself is not written to the state.
        /// </summary>
        public void SetLevelAndDispatch(int value)
        {
            GameState.playerProgress.UnlockNextLevel();
            DispatchLevelChange(value, GameStateChangeSource.Default);
        }

        public void SetScore(int score, int position)
        {
            // Position is 1-based, so a position of 0 or one beyond the score list throws from the
            // list indexer.
            var currentScore = GameState.playerProgress.scores[position - 1];

            // Only a higher score replaces the stored one, and only then is OnScoreImproved
            // raised.
            GameState.playerProgress.scores[position - 1] = Math.Max(score, currentScore);
            if (score > currentScore)
            {
                OnScoreImproved?.Invoke(position, score);
            }
        }

        public void SetLifesAndDispatch(int value)
        {
            GameState.stats.lifes = value;
            OnLifesChanged?.Invoke(value);
        }

        public void SetFuelsAndDispatch(int value)
        {
            GameState.stats.fuels = value;
            OnFuelsChanged?.Invoke(value);
        }

        public void ReplaceScoresAndDispatchIfLevelChange(System.Collections.Generic.List<int> scores)
        {
            // Synced scores are merged by keeping the higher of each pair and appending any
            // extras. The level event fires whenever the counts differ, carrying the incoming
            // count. For example, local [3,2] and incoming [1,3,2] become [3,3,2] and report level
            // 3.
            var dispatchLevelChanged = scores.Count != GameState.playerProgress.scores.Count;

            for (var i = 0; i < scores.Count; i++)
            {
                if (GameState.playerProgress.scores.Count > i)
                {
                    GameState.playerProgress.scores[i] = Math.Max(scores[i], GameState.playerProgress.scores[i]);
                }
                else
                {
                    GameState.playerProgress.scores.Add(scores[i]);
                }
            }

            if (dispatchLevelChanged)
            {
                DispatchLevelChange(scores.Count, GameStateChangeSource.Synchronization);
            }
        }

        public void SetCoinsAndDispatch(int value)
        {
            GameState.stats.coins = value;
            OnCoinsChanged?.Invoke(value);
        }

        public void SetMoneySpend(decimal value)
        {
            GameState.stats.moneySpend = value;
            OnMoneySpendChanged?.Invoke(value);
        }

        public void IncreaseMoneySpend(decimal value)
        {
            GameState.stats.moneySpend += value;
            OnMoneySpendChanged?.Invoke(GameState.stats.moneySpend);
        }

        private void SetBoostAndDispatch(BoostType type, int value)
        {
            GameState.boosts.SetBoostCount(type, value);
            OnBoostChanged?.Invoke(type, value);
        }

        private void DispatchLevelChange(int value, GameStateChangeSource source)
        {
            OnLevelChanged?.Invoke(value, source);
        }

        public PayerType GetPayerType()
        {
            // Any positive recorded spend makes the player a payer.
            return GameState.stats.moneySpend > decimal.Zero ? PayerType.Payer : PayerType.NonPayer;
        }

        public void AddRating(float rating)
        {
            GameState.PlayerAnalytics.SkillPointsSum += rating;
        }

        public int GetRating()
        {
            // Average skill points per completed level, truncated: a sum of 30 at level 5 gives 30
            // / 4 = 7. Levels 1 and 2 both divide by 1.
            return (int)(GameState.PlayerAnalytics.SkillPointsSum / Mathf.Max(Level - 1, 1));
        }
    }
}
