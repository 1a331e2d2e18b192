/*
 * Sends the player's star race score, group, timestamp and name as a contest score request through
 * a repeater. It sends only while the player is competing in an active race and has a name set. A
 * group assignment triggers a send, and other code calls SendIfCan after score changes.
 */
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.StarRaceService {

    public class StarRaceRankSender : IStarRaceRankSender {

        // Members
        private readonly ICarServices Services;
        public IRequestRepeater<PutContestScoreRequest> RequestRepeater;

        // Construction
        public StarRaceRankSender(ICarServices services, IStarRaceQualifier qualifier) {
            Services = services;
            RequestRepeater = new ExponentialRequestRepeater<PutContestScoreRequest>(Services);
            // Subscribing here makes group assignment trigger a send attempt without a separate
            // call.
            qualifier.OnGroupAssigned += SendIfCan;
        }

        // Interface
        public void SendIfCan() {
            if (CanSend()) Send();
        }

        // Internal
        private bool CanSend() {
            // All three must hold; without a name the score is never sent.
            return Services.GameStateService.GameState.starRaceProgress.state == TimedContestState.Compete && Services.StarRaceService.IsActive && Services.NameService.IsNameSet;
        }
        private void Send() {
            var gameState = Services.GameStateService.GameState;
            // The player id comes from player prefs under "ga_id"; score and timestamp are the
            // values OnWon last set.
            RequestRepeater.Start(new PutContestScoreRequest(gameState.starRaceProgress.groupName, Services.PlayerPrefsService.GetString("ga_id"), gameState.starRaceProgress.score, gameState.starRaceProgress.timestamp, Services.GameStateService.GameState.name));
        }
        /// <summary>
        /// StarRaceService calls this when a new race resets progress.
        /// </summary>
        public void Stop() { RequestRepeater.Stop(); }
    }
}
