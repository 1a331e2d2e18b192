/*
 * Shows the star race result popup at startup and on map entry once a race the player competed in
 * is over and ranks were updated after its end. Rewards are paid out when the popup closes. The
 * rewards field carries what SetupReward picked over to OnClose, so OnClose must follow
 * SetupReward for the same race.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.EntranceService;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.StarRaceService {

    public class StarRaceResultPresenter : IStarRaceResultPresenter {

        // Members
        private readonly ICarServices Services;
        private List<NamedReward> rewards;

        // Construction
        public StarRaceResultPresenter(ICarServices services) {
            Services = services;
            // Registered twice so the check runs at startup and on each map entry; the bool return
            // tells the entrance service whether a popup was shown.
            Services.EntranceService.RegisterStartup(ShowResultIfPossible, EntranceService.EntranceOrder.StarRaceResultPresenter);
            Services.EntranceService.RegisterMap(ShowResultIfPossible, EntranceService.EntranceOrder.StarRaceResultPresenter);
        }

        // Interface
        public bool ShowResultIfPossible() {
            var starRace = Services.StarRaceService.GetStarRace();
            if (starRace == null) return false;
            var progress = Services.GameStateService.GameState.starRaceProgress;
            var endTime = starRace.startTime + starRace.duration;
            // Any one of these blocks the popup: the player is not competing, the race is still
            // active, or ranks were last fetched before the end time.
            if (progress.state != TimedContestState.Compete || Services.StarRaceService.IsActive || Services.StarRaceService.RankProvider.LastUpdate < endTime) return false;
            SetupReward(starRace);
            Services.PopupService.ShowStarRaceResults(OnClose);
            return true;
        }

        // Internal
        private void SetupReward(StarRace starRace) {
            var rewardses = Services.SettingsService.GetContestRewards(starRace);
            // Ranks start at 1 while the list starts at 0. With three reward tiers, rank 1 takes
            // index 0, while rank 4 gives index 3, which is out of range, so rewards becomes null;
            // a rank of 0 or less also gives null.
            var index = Services.StarRaceService.RankProvider.PlayerRank - 1;
            rewards = rewardses.Count <= index || index < 0 ? null : Services.SettingsService.GetRewardsFromContest(rewardses[index]);
        }
        private void OnClose() {
            var progress = Services.GameStateService.GameState.starRaceProgress;
            // Moving to Completed makes ShowResultIfPossible return false afterwards, so the popup
            // shows once per race.
            if (progress.state == TimedContestState.Compete) progress.state = TimedContestState.Completed;
            for (var index = 0; rewards != null && index < rewards.Count; index++) {
                var rank = rewards[index];
                Services.RewardService.AddItem(rank.Type, rank.quantity, GaItemType.StarRace, progress.groupName);
            }
            // Runs after the grant loop whether or not any rewards were given.
            Services.StarRaceService.Refresh();
            Services.SynchronizeService.SynchronizeIfConnected();
            if (rewards != null) Services.PopupService.ShowReward(rewards, null);
        }
    }
}
