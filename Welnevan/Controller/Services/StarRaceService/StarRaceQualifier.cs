/*
 * Moves the game state's star race progress from Qualification to Qualified, raising OnQualified,
 * then asks for the contest group through an exponential request repeater. When the group arrives,
 * the progress takes its name, becomes Compete, is saved, and OnGroupAssigned is raised. Every
 * step first checks that the star race service reports the race active.
 */
using System;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Player;

namespace Welnevan.Controller.Services.StarRaceService
{
    /// <summary>Qualifies the player once enough stars are gathered, then asks the server for the player's contest group.</summary>
    public class StarRaceQualifier : IStarRaceQualifier
    {
        private readonly ICarServices Services;
        private readonly IRequestRepeater<GetContestGroupRequest> RequestRepeater;

        public event Action OnQualified;
        public event Action OnGroupAssigned;

        public StarRaceQualifier(ICarServices services)
        {
            Services = services;
            RequestRepeater = new ExponentialRequestRepeater<GetContestGroupRequest>(Services);
            // Subscribed once here; every completed group request from the repeater ends in
            // OnGroupReceived.
            RequestRepeater.OnComplete += OnGroupReceived;
        }

        private TimedContestProgress Progress
        {
            get { return Services.GameStateService.GameState.starRaceProgress; }
        }

        public bool IsQualified
        {
            get
            {
                var state = Progress.state;
                // Compete counts as qualified too, since it is the state reached after the group
                // is given.
                return state == TimedContestState.Qualified || state == TimedContestState.Compete;
            }
        }

        public bool HasMetRequirements()
        {
            if (!Services.StarRaceService.IsActive) return false;
            var progress = Progress;
            // A Completed race never qualifies again, whatever the score; otherwise e.g. 25 stars
            // against a starsToQualify of 25 is enough.
            return progress.state != TimedContestState.Completed
                   && progress.score >= Services.StarRaceService.Manager.Contest.starsToQualify;
        }

        public void Qualify()
        {
            if (!Services.StarRaceService.IsActive) return;

            var progress = Progress;
            // These two checks are not exclusive: a call in Qualification qualifies and then
            // requests the group at once, while a call already Qualified only requests the group
            // again.
            if (progress.state == TimedContestState.Qualification)
            {
                progress.state = TimedContestState.Qualified;
                if (OnQualified != null) OnQualified();
            }

            if (progress.state == TimedContestState.Qualified)
            {
                RequestRepeater.Start(new GetContestGroupRequest(Services.StarRaceService.Manager.Contest.Id.ToString()));
            }
        }

        public void Stop()
        {
            RequestRepeater.Stop();
        }

        private void OnGroupReceived(GetContestGroupRequest request)
        {
            var progress = Progress;
            // The reply is dropped if the race ended or the state moved on, so a late reply never
            // overwrites a group already set.
            if (progress.state != TimedContestState.Qualified || !Services.StarRaceService.IsActive) return;

            progress.groupName = request.GroupName;
            progress.state = TimedContestState.Compete;
            // Saved at once so the group and the Compete state are kept in the stored game state.
            Services.GameStateService.Save();
            if (OnGroupAssigned != null) OnGroupAssigned();
        }
    }
}
