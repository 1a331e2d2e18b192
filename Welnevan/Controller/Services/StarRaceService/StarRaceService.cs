/*
 * Coordinates a star race: it builds its sub-services and reacts when the manager reports a
 * change. When the manager reports a different race, progress is reset and the qualifier and
 * sender are stopped. After that, qualification, naming, a rank refresh and a send are tried in
 * turn. OnWon turns newly earned level stars into race score and records the gain, which GetStars
 * subtracts for display.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.TimedEventService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using UnityEngine;

namespace Welnevan.Controller.Services.StarRaceService {

    public class StarRaceService : IStarRaceService, Updatable {

        // Members
        private readonly ICarServices Services;
        public ITimedEventActivator Activator;
        public StarRaceIntroductor Introductor;

        // Construction
        public StarRaceService(ICarServices services) {
            Services = services;
            // Manager is created and subscribed first because Activator takes it. Qualifier is
            // built before RankProvider and Sender, which take it in their constructors.
            Manager = new StarRaceManager(services);
            Manager.OnChanged += OnChanged;
            Activator = new StarRaceActivator(services, Manager);
            Introductor = new StarRaceIntroductor(Services);
            Player = new StarRacePlayer(Services);
            Qualifier = new StarRaceQualifier(Services);
            RankProvider = new StarRaceRankProvider(Services, Qualifier);
            Sender = new StarRaceRankSender(Services, Qualifier);
            Presenter = new StarRaceResultPresenter(Services);
        }

        // Interface
        public ITimedEventManager<StarRace> Manager { get; set; }
        public IStarRacePlayer Player { get; set; }
        public IStarRaceQualifier Qualifier { get; set; }
        public IStarRaceRankProvider RankProvider { get; set; }
        public IStarRaceRankSender Sender { get; set; }
        public IStarRaceResultPresenter Presenter { get; set; }
        public int GainedStars { get; set; }
        /// <summary>
        /// A race counts as active exactly while the manager holds a contest.
        /// </summary>
        public bool IsActive { get { return Manager.Contest != null; } }

        public void Refresh() {
            Activator.Refresh();
        }
        public void Update(float deltaTime) {
            Manager.Update(deltaTime);
        }

        public string GetStars() {
            // Subtracting the last gain shows the count from before the latest win: a score of 12
            // with 3 just gained shows 9.
            return FormatStars(Services.GameStateService.GameState.starRaceProgress.score - GainedStars);
        }
        public string FormatStars(int value) {
            var toQualify = IsActive ? Manager.Contest.starsToQualify : 0;
            // Players not yet qualified see progress toward the threshold, such as "9/10"; with no
            // active race the threshold shows as 0.
            return Qualifier.IsQualified ? value.ToString() : value + "/" + toQualify;
        }

        public void OnWon(int boardPosition, int newScore) {
            if (!IsActive) return;
            var oldStarCount = Services.LevelService.GetStarCount(boardPosition);
            var newStarCount = Services.LevelService.GetStarCount(boardPosition, newScore);
            // Only improvements count: going from 1 to 3 stars adds 2, while a lower new count
            // adds 0.
            var gainedStars = Mathf.Max(0, newStarCount - oldStarCount);
            var progress = Services.GameStateService.GameState.starRaceProgress;
            progress.score += gainedStars;
            // Set even when 0, which clears the offset GetStars subtracts.
            GainedStars = gainedStars;
            if (GainedStars != 0) {
                // The timestamp, the send and the rank refresh happen only when stars were
                // actually gained.
                progress.timestamp = Services.TimeService.Time;
                Sender.SendIfCan();
                RankProvider.RefreshPlayerRank();
            }
        }
        public StarRace GetStarRace() {
            var id = Services.GameStateService.GameState.starRaceProgress.id;
            return Services.SettingsService.Content.StarRace.Find(race => race.Id == id);
        }

        // Internal
        private void OnChanged(StarRace starRace) {
            var progress = Services.GameStateService.GameState.starRaceProgress;
            // A null race skips the reset and keeps the previous progress; the steps below still
            // run.
            if (starRace != null && progress.id != starRace.Id) {
                ResetProgress(starRace, progress);
                Qualifier.Stop();
                Sender.Stop();
            }
            // Runs after any reset, so a new race is checked from its fresh Qualification state.
            if (Qualifier.HasMetRequirements()) Qualifier.Qualify();
            SetNameIfIsNotSet(progress);
            RankProvider.RefreshIfShould();
            Sender.SendIfCan();
        }
        private void SetNameIfIsNotSet(TimedContestProgress progress) {
            // Competing players need a name, which the sender also needs before it will send.
            if (progress.state == TimedContestState.Compete && !Services.NameService.IsNameSet) Services.NameService.SetName(null);
        }
        private void ResetProgress(StarRace starRace, TimedContestProgress progress) {
            progress.id = starRace.Id;
            progress.score = 0;
            progress.timestamp = 0;
            progress.groupName = null;
            // Zero score, no timestamp and no group put the player back into qualification for the
            // new race id.
            progress.state = TimedContestState.Qualification;
        }
    }
}
