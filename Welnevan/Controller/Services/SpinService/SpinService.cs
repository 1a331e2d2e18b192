/*
 * Owns the free spin manager and the reward provider, forwards frame updates to the manager, and
 * handles paid spins priced by Parameters.spinCost.
 */
using Welnevan.Controller.Services.Game.Controller;

namespace Welnevan.Controller.Services.SpinService
{
    public class SpinService : ISpinService, Updatable
    {
        readonly ICarServices Services;
        public IFreeSpinManager FreeSpinManager { get; set; }
        public ISpinRewardProvider RewardProvider { get; set; }

        public SpinService(ICarServices services)
        {
            Services = services;
            FreeSpinManager = new FreeSpinManager(services);
            RewardProvider = new SpinRewardProvider(services);
        }

        public void Update(float deltaTime)
        { FreeSpinManager.Update(deltaTime); }

        /// <summary>
        /// Does not check the balance itself; CanBuy is the separate check. Deducts the cost,
        /// synchronises the new total, and records the change in the data store and in analytics.
        /// </summary>
        public void Buy()
        {
            var cost = Services.SettingsService.GetParameters().spinCost;
            Services.GameStateService.SetCoinsAndSynchronize(Services.GameStateService.GameState.stats.coins - cost);
            Services.DataStoreService.CoinsChange(-cost);
            Services.AnalyticsService.Helper.SpinBought(cost);
        }

        public bool CanBuy()
        { return Services.GameStateService.HasCoins(Services.SettingsService.GetParameters().spinCost); }
    }
}
