/*
 * Wires FuelRefillManager to the settings and game-state events. Because either may already be set
 * when the service is built, it also feeds the refiller at once. Spending, buying and adding fuel
 * all write the count through SetFuelsAndDispatch and keep stats.lastFuelTime in step with it:
 * zero while full, otherwise the point the refill clock counts from. Update must be called each
 * frame for the refill to run.
 */
using Welnevan.Controller.Services.LifeService;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.FuelService
{
    /// <summary>
    /// The player's fuel, the resource some boards (FuelResourceController) use instead of lives: one unit a start,
    /// refilled over time (FuelRefillManager) up to maxFuels, or refillFuel units bought for refillFuelCost coins.
    /// </summary>
    public class FuelService : IFuelService
    {
        private readonly ICarServices Services;

        public IRefillManager Refiller { get; private set; }

        public FuelService(ICarServices services)
        {
            Services = services;
            Refiller = new FuelRefillManager(services);
            Services.GameStateService.OnGameStateSet += Refiller.OnGameStateSet;
            Services.SettingsService.OnSettingsSet += Refiller.OnSettingsSet;
            if (Services.SettingsService.ContentSet)
            {
                Refiller.OnSettingsSet();
            }
            if (Services.GameStateService.GameState != null)
            {
                Refiller.OnGameStateSet();
            }
        }

        private GamerStats Stats
        {
            get { return Services.GameStateService.GameState.stats; }
        }

        private int MaxFuels
        {
            get { return Services.SettingsService.GetParameters().maxFuels; }
        }

        public void Update(float deltaTime)
        {
            Refiller.Update(deltaTime);
        }

        public bool HasFuel()
        {
            return Stats.fuels > 0;
        }

        public bool IsFull()
        {
            return Stats.fuels >= MaxFuels;
        }

        public void UseFuel()
        {
            if (!HasFuel())
            {
                return;
            }

            // the refill clock starts when the tank drops below full
            if (Stats.fuels - 1 < MaxFuels && (Stats.fuels >= MaxFuels || Stats.lastFuelTime == 0))
            {
                // Example with maxFuels 5: at 5 fuels the clock is set. At 4 with a refill pending
                // it is left alone, so the pending unit keeps its progress. At 6 nothing changes,
                // because 5 is still full.
                Stats.lastFuelTime = Services.TimeService.Time;
            }
            Services.GameStateService.SetFuelsAndDispatch(Stats.fuels - 1);
            Services.GameStateService.Save();
        }

        public bool CanRefill()
        {
            return Services.GameStateService.HasCoins(Services.SettingsService.GetParameters().refillFuelCost);
        }

        public void AddFuelWithoutLimit(int count)
        {
            // This can push the count past maxFuels; RefreshRefill then stops the clock because
            // the tank counts as full.
            Services.GameStateService.SetFuelsAndDispatch(Stats.fuels + count);
            RefreshRefill();
        }

        public void Refill()
        {
            if (!CanRefill())
            {
                return;
            }

            var parameters = Services.SettingsService.GetParameters();
            // Coins are deducted and synchronized first, then the change is sent to the data store
            // and analytics, and only then is the fuel added.
            Services.GameStateService.SetCoinsAndSynchronize(Stats.coins - parameters.refillFuelCost);
            Services.DataStoreService.CoinsChange(-parameters.refillFuelCost);
            Services.AnalyticsService.Helper.FuelPurchased(parameters.refillFuel, parameters.refillFuelCost);
            Services.GameStateService.SetFuelsAndDispatch(Stats.fuels + parameters.refillFuel);
            RefreshRefill();
        }

        private void RefreshRefill()
        {
            // A full tank clears the clock, and a tank that is not full with no clock starts one
            // from now. A clock already running is kept, so partial progress is not lost.
            if (IsFull())
            {
                Stats.lastFuelTime = 0;
            }
            else if (Stats.lastFuelTime == 0)
            {
                Stats.lastFuelTime = Services.TimeService.Time;
            }
            Services.GameStateService.Save();
        }
    }
}
