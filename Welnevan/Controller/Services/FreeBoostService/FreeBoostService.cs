/*
 * Builds the parts of the free-boost event and wires them together. The manager's OnChanged starts
 * a new event, the active manager's OnEnded moves Intro to Prolong, and settings, game-state and
 * level changes refresh the activator. Update must be called each frame to drive both managers.
 * Progress in the game state holds the event id and state, and each change to it is followed by
 * Save.
 */
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using Welnevan.View;

namespace Welnevan.Controller.Services.FreeBoostService
{
    /// <summary>
    /// The free-boost event: while a FreeBoost of the settings runs (FreeBoostManager, picked by FreeBoostActivator
    /// once the settings and the game state are set, at each new level and whenever it ends), the player gets its boost free for
    /// freeDuration when the event starts (progress Intro); once that time is over (progress Prolong) the boost
    /// can be prolonged for prolongCost coins by prolongDuration.
    /// </summary>
    public class FreeBoostService : IFreeBoostService
    {
        private readonly ICarServices Services;
        private readonly ITimedEventActivator Activator;

        public FreeBoostService(ICarServices services)
        {
            Services = services;
            Manager = new FreeBoostManager(services);
            // Manager must exist before this line, because the activator is built on that
            // instance.
            Activator = new FreeBoostActivator(services, Manager);
            ActiveManager = new FreeBoostActiveManager(services);
            Player = new FreeBoostPlayer(services, LevelStartSource.FreeBoostEvent);

            Manager.OnChanged += OnChanged;
            ActiveManager.OnEnded += OnActiveEnded;
            Services.SettingsService.OnSettingsSet += Refresh;
            Services.GameStateService.OnGameStateSet += Refresh;
            // The level and its source are ignored; any level change simply triggers a refresh.
            Services.GameStateService.OnLevelChanged += (level, source) => Refresh();
        }

        public ITimedEventManager<FreeBoost> Manager { get; private set; }
        public IFreeBoostPlayer Player { get; private set; }
        public IFreeBoostActiveManager ActiveManager { get; private set; }

        private FreeBoostProgress Progress
        {
            get { return Services.GameStateService.GameState.freeBoostProgress; }
        }

        public void Update(float deltaTime)
        {
            Manager.Update(deltaTime);
            ActiveManager.Update(deltaTime);
        }

        public void Refresh()
        {
            // Settings content and game state arrive through separate events in either order. Only
            // the call made once both are present reaches the activator.
            if (!Services.SettingsService.ContentSet || Services.GameStateService.GameState == null)
            {
                return;
            }
            Activator.Refresh();
        }

        public FreeBoost GetFreeBoost()
        {
            // A running contest takes priority. Otherwise the method falls back to the settings
            // entry whose id matches the stored progress and whose boost is still running, so such
            // a boost keeps its FreeBoost even when Contest is null.
            if (Manager.Contest != null)
            {
                return Manager.Contest;
            }

            var freeBoosts = Services.SettingsService.Content == null ? null : Services.SettingsService.Content.FreeBoost;
            if (freeBoosts == null || Services.GameStateService.GameState == null)
            {
                return null;
            }
            for (int i = 0; i < freeBoosts.Count; i++)
            {
                if (freeBoosts[i].Id == Progress.id && ActiveManager.IsActive(freeBoosts[i].boostType))
                {
                    return freeBoosts[i];
                }
            }
            return null;
        }

        public void Buy(FreeBoost freeBoost)
        {
            // A null boost or too few coins returns quietly; nothing signals the refusal.
            if (freeBoost == null || !Services.GameStateService.HasCoins(freeBoost.prolongCost))
            {
                return;
            }

            var coins = Services.GameStateService.GameState.stats.coins;
            // Example: 500 coins and a prolongCost of 120 store 380, and the data store then
            // receives a change of -120.
            Services.GameStateService.SetCoinsAndSynchronize(coins - freeBoost.prolongCost);
            Services.DataStoreService.CoinsChange(-freeBoost.prolongCost);
            // Add lengthens a boost that is still running, or starts a new one from now if the
            // boost has ended.
            ActiveManager.Add(freeBoost.boostType, freeBoost.prolongDuration);
            // The state becomes Prolong even if it was already ProlongShown, so OnProlongShown can
            // move it to ProlongShown again after each purchase.
            Progress.state = FreeBoostState.Prolong;
            Services.GameStateService.Save();
        }

        public void OnProlongShown()
        {
            if (Progress.state == FreeBoostState.Prolong)
            {
                Progress.state = FreeBoostState.ProlongShown;
                Services.GameStateService.Save();
            }
        }

        private void OnChanged(FreeBoost freeBoost)
        {
            // Ignores null and the event already on record. Re-reporting the same event therefore
            // neither resets the state nor grants the free time twice.
            if (freeBoost == null || Progress.id == freeBoost.Id)
            {
                return;
            }

            Progress.id = freeBoost.Id;
            Progress.state = FreeBoostState.Intro;
            ActiveManager.Add(freeBoost.boostType, freeBoost.freeDuration);
            Services.GameStateService.Save();
        }

        private void OnActiveEnded(Model.BoostType boostType)
        {
            var freeBoost = Manager.Contest;
            // Only the end of the current event's boost while still in Intro moves the state to
            // Prolong. A bought prolongation that ends later leaves the state unchanged.
            if (freeBoost != null && freeBoost.boostType == boostType && Progress.state == FreeBoostState.Intro)
            {
                Progress.state = FreeBoostState.Prolong;
                Services.GameStateService.Save();
            }
        }
    }
}
