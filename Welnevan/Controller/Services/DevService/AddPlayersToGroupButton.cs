/*
 * Dev-panel action that posts ten made-up scores over HTTP into the player's current star race
 * group, so the group fills with extra entries.
 */
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Model;
using Welnevan.Model.Player;
using UnityEngine;

namespace Welnevan.Controller.Services.DevService
{
    public class AddPlayersToGroupButton : IDevButton
    {
        private readonly ICarServices Services;

        public AddPlayersToGroupButton(ICarServices services)
        {
            Services = services;
        }

        public void Action()
        {
            TimedContestProgress timedContestInfo = Services.GameStateService.GameState.starRaceProgress;
            // Runs only while the star race service reports active and the contest is in the
            // Compete state. The progress object is read before this check, so game state must
            // already exist.
            if (!Services.StarRaceService.IsActive || timedContestInfo.state != TimedContestState.Compete)
            {
                return;
            }

            for (int i = 0; i < 10; i++)
            {
                // Each request gets a fresh GUID string, a score from Random.Range(20, 100) (20 to
                // 99, since the integer upper bound is exclusive), the current service time and a
                // name with a random numeric suffix.
                PutContestScoreRequest putContestScoreRequest = new PutContestScoreRequest(timedContestInfo.groupName, System.Guid.NewGuid().ToString(), Random.Range(20, 100), Services.TimeService.Time, "NotREAL_" + Random.Range(20, 10000));
                // Success and failure callbacks are both empty, so results and errors are ignored.
                Services.HttpService.Send(putContestScoreRequest, value => { },
                    code => { });
            }
        }

        public string Title()
        {
            return "StarRaceAddPlayers";
        }
    }
}
