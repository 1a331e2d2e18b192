/*
 * Keeps the player's lives in the game state, limited by the settings' maxLifes. Using a life
 * lowers the count and starts the refill clock (Stats.lastRefillTime) when the count drops below
 * full, and gaining lives restarts or clears that clock. Coins can buy a refill. The RefillManager
 * made here is given the settings and the game state and is driven through Update.
 */
using System;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.LifeService
{
    /// <summary>
    /// The player's lives: one is used when a level starts and given back when it is won; they refill
    /// one at a time (RefillManager) up to the settings' maxLifes, or all at once for coins.
    /// </summary>
    public class LifeService : ILifeService
    {
        private readonly ICarServices Services;

        public IRefillManager RefillManager { get; private set; }

        public LifeService(ICarServices services)
        {
            Services = services;
            RefillManager = new RefillManager(services);
            // The handlers are called at once below if the settings or the game state already
            // exist, so RefillManager gets them whichever was loaded first.
            Services.GameStateService.OnGameStateSet += RefillManager.OnGameStateSet;
            Services.SettingsService.OnSettingsSet += RefillManager.OnSettingsSet;
            if (Services.SettingsService.ContentSet)
            {
                RefillManager.OnSettingsSet();
            }
            if (Services.GameStateService.GameState != null)
            {
                RefillManager.OnGameStateSet();
            }
        }

        /// <summary>
        /// Assumes GameState is set; every member that reads lives or the refill time goes through
        /// this.
        /// </summary>
        private GamerStats Stats
        {
            get { return Services.GameStateService.GameState.stats; }
        }

        private int MaxLifes
        {
            get { return Services.SettingsService.GetParameters().maxLifes; }
        }

        public void Update(float deltaTime)
        {
            RefillManager.Update(deltaTime);
        }

        public void RefillLifes()
        {
            if (!CanRefill())
            {
                return;
            }

            int cost = Services.SettingsService.GetParameters().refillCost;
            // The coins are set first and the same negative change is then reported to the data
            // store; CanRefill has already checked the balance.
            Services.GameStateService.SetCoinsAndSynchronize(Stats.coins - cost);
            Services.DataStoreService.CoinsChange(-cost);
            // Zero marks that no refill clock runs, which fits because the next step leaves the
            // lives at least full.
            Stats.lastRefillTime = 0;
            // Max keeps lives that are already above maxLifes: with a limit of 5, 7 stays 7 and 2
            // becomes 5.
            Services.GameStateService.SetLifesAndDispatch(Math.Max(Stats.lifes, MaxLifes));
            Services.GameStateService.Save();
        }

        public bool CanRefill()
        {
            return Services.GameStateService.HasCoins(Services.SettingsService.GetParameters().refillCost);
        }

        public void ShowLifes()
        {
            if (IsFull())
            {
                return;
            }

            Services.PopupService.ShowAskLifes();
        }

        public bool HasLife()
        {
            return Stats.lifes > 0;
        }

        public void UseLife()
        {
            if (!HasLife())
            {
                return;
            }

            // the refill clock starts when the lives drop below full
            if (Stats.lifes - 1 < MaxLifes && (Stats.lifes >= MaxLifes || Stats.lastRefillTime == 0))
            {
                // With maxLifes 5: using one at 5 lives starts the clock; at 3 lives with the
                // clock running, its start is kept; at 7 lives, 6 is not below 5, so no clock
                // starts.
                Stats.lastRefillTime = Services.TimeService.Time;
            }
            Services.GameStateService.SetLifesAndDispatch(Stats.lifes - 1);
            Services.GameStateService.Save();
        }

        public void GainLife()
        {
            if (IsFull())
            {
                return;
            }

            Services.GameStateService.SetLifesAndDispatch(Stats.lifes + 1);
            // Saving is left to RefreshRefill, which clears the clock if this life filled the
            // count.
            RefreshRefill();
        }

        public void AddLifesWithoutLimit(int count)
        {
            Services.GameStateService.SetLifesAndDispatch(Stats.lifes + count);
            RefreshRefill();
        }

        public void RefreshRefill()
        {
            if (IsFull())
            {
                Stats.lastRefillTime = 0;
            }
            else if (Stats.lastRefillTime == 0)
            {
                Stats.lastRefillTime = Services.TimeService.Time;
            }
            Services.GameStateService.Save();
        }

        public bool IsFull()
        {
            return Stats.lifes >= MaxLifes;
        }
    }
}
