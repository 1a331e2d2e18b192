/*
 * Runs the megaboost event on top of the generic timed-event parts. MegaboostActivator, rerun
 * through Refresh whenever settings, game state or level change, sets the event on
 * MegaboostManager. OnChanged then records a new event in GameState.megaboostProgress and makes
 * its boost mega in MegaboostActiveManager. When that boost's time ends, progress moves to
 * Prolong; buying an extension or declining the offer moves it to Ended. Both managers tick only
 * through Update, and each progress change is saved.
 */
using Welnevan.Controller.Services.FreeBoostService;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using Welnevan.View;

namespace Welnevan.Controller.Services.MegaBoostService
{
    /// <summary>
    /// The megaboost event: while a Megaboost of the settings runs (MegaboostManager, picked by MegaboostActivator
    /// once the settings and the game state are set, at each new level and whenever it ends), its boost turns into the mega boost
    /// for the event's time (progress Intro, Teaser once the intro was seen); when that is over (progress Prolong)
    /// it can be extended once by extensionTime for extensionCost coins (progress Ended).
    /// </summary>
    public class MegaBoostService : IMegaBoostService
    {
        private readonly ICarServices Services;
        private readonly ITimedEventActivator Activator;
        private readonly MegaboostPresenter Presenter;

        public MegaBoostService(ICarServices services)
        {
            Services = services;
            // The manager must exist before the activator, which is handed it.
            Manager = new MegaboostManager(services);
            Activator = new MegaboostActivator(services, Manager);
            ActiveManager = new MegaboostActiveManager(services);
            Player = new FreeBoostPlayer(services, LevelStartSource.MegaboostEvent);
            // The presenter registers its own map-entry checks in its constructor; nothing else
            // here calls it.
            Presenter = new MegaboostPresenter(services);

            Manager.OnChanged += OnChanged;
            ActiveManager.OnEnded += OnActiveEnded;
            Services.SettingsService.OnSettingsSet += Refresh;
            Services.GameStateService.OnGameStateSet += Refresh;
            Services.GameStateService.OnLevelChanged += (level, source) => Refresh();
        }

        public ITimedEventManager<Megaboost> Manager { get; private set; }
        public IFreeBoostPlayer Player { get; private set; }
        public IFreeBoostActiveManager ActiveManager { get; private set; }

        private MegaboostProgress Progress
        {
            get { return Services.GameStateService.GameState.megaboostProgress; }
        }

        public void Update(float deltaTime)
        {
            Manager.Update(deltaTime);
            ActiveManager.Update(deltaTime);
        }

        public void Refresh()
        {
            // The activator reads both the settings and the game state, so it waits until both are
            // present.
            if (!Services.SettingsService.ContentSet || Services.GameStateService.GameState == null)
            {
                return;
            }
            Activator.Refresh();
        }

        public Megaboost GetMegaboost()
        {
            if (Manager.Contest != null)
            {
                return Manager.Contest;
            }

            var megaboosts = Services.SettingsService.Content == null ? null : Services.SettingsService.Content.Megaboost;
            if (megaboosts == null || Services.GameStateService.GameState == null)
            {
                return null;
            }
            // With no running contest, the event the player last had is still returned while its
            // boost stays active, e.g. during a bought extension.
            for (int i = 0; i < megaboosts.Count; i++)
            {
                if (megaboosts[i].Id == Progress.id && ActiveManager.IsActive(megaboosts[i].boostType))
                {
                    return megaboosts[i];
                }
            }
            return null;
        }

        public void Buy(Megaboost megaboost)
        {
            if (megaboost == null || !Services.GameStateService.HasCoins(megaboost.extensionCost))
            {
                return;
            }

            var coins = Services.GameStateService.GameState.stats.coins;
            Services.GameStateService.SetCoinsAndSynchronize(coins - megaboost.extensionCost);
            Services.DataStoreService.CoinsChange(-megaboost.extensionCost);
            ActiveManager.Add(megaboost.boostType, megaboost.extensionTime);
            // Ended is final: OnActiveEnded does not move it back to Prolong, so an event can be
            // extended only once.
            Progress.state = MegaboostState.Ended;
            Services.GameStateService.Save();
        }

        public void OnProposeShowed()
        {
            if (Progress.state == MegaboostState.Prolong)
            {
                // Showing the offer uses up the chance to extend; a purchase afterwards still
                // works through Buy.
                Progress.state = MegaboostState.Ended;
                Services.GameStateService.Save();
            }
        }

        public void OnIntro()
        {
            if (Progress.state == MegaboostState.Intro)
            {
                Progress.state = MegaboostState.Teaser;
                Services.GameStateService.Save();
            }
        }

        private void OnChanged(Megaboost megaboost)
        {
            // Reporting the same event again is ignored, so it does not reset the state or
            // lengthen the boost a second time.
            if (megaboost == null || Progress.id == megaboost.Id)
            {
                return;
            }

            Progress.id = megaboost.Id;
            Progress.state = MegaboostState.Intro;
            // The boost runs for the event's remaining time as the manager reports it.
            ActiveManager.Add(megaboost.boostType, Manager.Time);
            Services.GameStateService.Save();
        }

        private void OnActiveEnded(BoostType boostType)
        {
            // Only the event's own run moves to Prolong; the end of an extension (state Ended)
            // brings no new offer.
            if (Progress.state == MegaboostState.Intro || Progress.state == MegaboostState.Teaser)
            {
                Progress.state = MegaboostState.Prolong;
                Services.GameStateService.Save();
            }
        }
    }
}
