/*
 * Keeps a local copy of the player's contest group ranking. The group's scores are downloaded when
 * the qualifier assigns a group and when RefreshIfShould finds the copy missing or stale; the
 * player's own progress is then merged in, the list is sorted and the player's place is taken from
 * it. Only one download runs at a time, tracked by the downloading flag, and a reply is kept only
 * if it is for the group the progress currently holds.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Model;
using Welnevan.Model.Contest;

namespace Welnevan.Controller.Services.StarRaceService
{
    /// <summary>Downloads the ranking of the player's contest group and keeps the player's place in it.</summary>
    public class StarRaceRankProvider : IStarRaceRankProvider
    {
        /// <summary>
        /// Least gap, in TimeService.Time units, between two routine downloads; the race's end can
        /// force one sooner.
        /// </summary>
        public const long RefreshInterval = 60000L;

        private readonly ICarServices Services;
        private bool downloading;

        public event Action<List<ContestModel>> OnUpdate;
        public event Action OnRankChanged;

        public long LastUpdate { get; private set; }
        public List<ContestModel> Ranks { get; private set; }
        public int PlayerRank { get; private set; }

        public StarRaceRankProvider(ICarServices services, IStarRaceQualifier qualifier)
        {
            Services = services;
            // The ranking is fetched as soon as a group is set, without waiting for
            // RefreshIfShould.
            qualifier.OnGroupAssigned += Download;
        }

        public void RefreshIfShould()
        {
            if (ShouldRefresh())
            {
                Download();
            }
        }

        public void RefreshPlayerRank()
        {
            if (Ranks == null) return;

            var progress = Services.GameStateService.GameState.starRaceProgress;
            var playerId = GetPlayerId();
            // The player is matched by the id stored under GA_ID; a player missing from the
            // server's list is added with the local score, timestamp and name.
            var player = Ranks.Find(model => model.player_id == playerId);
            if (player == null)
            {
                player = new ContestModel(playerId, progress.score, progress.timestamp, Services.GameStateService.GameState.name);
                Ranks.Add(player);
            }
            else if (progress.score > player.score)
            {
                // The local score replaces the server's only when higher, so the shown score is
                // never lowered.
                player.score = progress.score;
                player.timestamp = progress.timestamp;
            }
            // the name the player set since (the race's set-name popup comes after the group is known)
            player.name = Services.GameStateService.GameState.name;

            Ranks.Sort(Compare);
            // Rank is the 1-based position after sorting; e.g. the player at index 2 is rank 3.
            var rank = Ranks.IndexOf(player) + 1;
            // OnRankChanged fires only on a change, so repeated refreshes at the same place raise
            // nothing.
            if (rank != PlayerRank)
            {
                PlayerRank = rank;
                if (OnRankChanged != null) OnRankChanged();
            }
        }

        private bool ShouldRefresh()
        {
            var progress = Services.GameStateService.GameState.starRaceProgress;
            // No refresh while a download runs, outside the Compete state, or without a group; a
            // missing ranking is fetched at once.
            if (downloading || progress.state != TimedContestState.Compete || string.IsNullOrEmpty(progress.groupName))
            {
                return false;
            }
            if (Ranks == null)
            {
                return true;
            }

            var time = Services.TimeService.Time;
            var starRace = Services.StarRaceService.GetStarRace();
            if (starRace != null)
            {
                var endTime = starRace.startTime + starRace.duration;
                // One download right after the race's end, if the last was before it, so the final
                // standings arrive even within the interval; e.g. end 1000, LastUpdate 990 and
                // time 1005 refresh though only 15 has passed.
                if (time >= endTime && LastUpdate < endTime)
                {
                    return true;
                }
            }
            return time - LastUpdate >= RefreshInterval;
        }

        private void Download()
        {
            var groupName = Services.GameStateService.GameState.starRaceProgress.groupName;
            if (downloading || string.IsNullOrEmpty(groupName)) return;

            downloading = true;
            Services.HttpService.Send(new GetContestGroupScoresRequest(groupName), OnDownloaded, OnDownloadFailed);
        }

        private void OnDownloaded(GetContestGroupScoresRequest request)
        {
            downloading = false;
            // The flag is cleared before the group check, so a reply dropped for an old group
            // still lets a new download start.
            if (request.GroupName != Services.GameStateService.GameState.starRaceProgress.groupName) return;

            Ranks = request.Scores ?? new List<ContestModel>();
            LastUpdate = Services.TimeService.Time;
            RefreshPlayerRank();
            if (OnUpdate != null) OnUpdate(Ranks);
        }

        private void OnDownloadFailed(int code)
        {
            // Ranks and LastUpdate stay unchanged, so the next ShouldRefresh can retry at once if
            // the interval has already passed.
            downloading = false;
        }

        private string GetPlayerId()
        {
            return Services.PlayerPrefsService.GetString(PlayerPrefsConfig.GA_ID);
        }

        private static int Compare(ContestModel first, ContestModel second)
        {
            // Higher score first; equal scores go to the earlier timestamp.
            var byScore = second.score.CompareTo(first.score);
            return byScore != 0 ? byScore : first.timestamp.CompareTo(second.timestamp);
        }
    }
}
