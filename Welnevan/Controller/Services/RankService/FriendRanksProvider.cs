/*
 * Supplies friends' scores per level, backed by a local SQLite cache and the HTTP score service.
 * Refresh loads the cached level list, then downloads one level at a time, filling the lowest
 * missing level number up to the player's level, and retries after a delay on failure. Each
 * downloaded batch is written to SQLite, stamped with an update time and turned into GamerRank
 * lists in memory, after which a rank-refreshed event fires. GetRanks returns only what is in
 * memory and starts background loads or re-downloads when data is missing or older than a minute.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.HttpService.Requests;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model.Player;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.RankService
{
    public class FriendRanksProvider : IFriendRanksProvider
    {
        private readonly ICarServices Services;
        
        /// <summary>
        /// Joins friend ids into the comma-separated list sent with each scores request.
        /// </summary>
        public const string seperator = ",";
        public const float secondsAfterFail = 30f;
        public const double secondsToRefresh = 60.0;

        /// <summary>
        /// Ranks per level number in memory; filled by callbacks, so they can lag behind SQLite.
        /// </summary>
        public readonly Dictionary<int, List<GamerRank>> Ranks = new Dictionary<int, List<GamerRank>>();
        /// <summary>
        /// Cached levels keyed by level number; null until loaded from SQLite, and while null
        /// GetRanks returns null and does nothing.
        /// </summary>
        public SortedList<int, LevelModel> levels;

        /// <summary>
        /// Blocks overlapping download chains; cleared only when no level below the player's level
        /// is left to fetch.
        /// </summary>
        private bool isInProgress;

        public FriendRanksProvider(ICarServices services)
        {
            Services = services;
        }

        public List<GamerRank> GetRanks(int level)
        {
            List<GamerRank> ranks = null;
            if (levels != null)
            {
                LevelModel model = null;
                // Precedence makes this (found and stale) or no model, so stale or missing levels
                // are re-downloaded and fresh ones are not; this download does not continue the
                // Refresh chain.
                if (levels.TryGetValue(level, out model) && (DateTime.Now - model.LastUpdate).TotalSeconds > secondsToRefresh || model == null)
                    Services.HttpService.Send(new GetScoresRequest(level, Services.FriendService.GetFriendsIds(seperator)), OnScoresUpdateSuccess, val => { });
                // A level cached in SQLite but not in memory is loaded in the background; the
                // callback fills Ranks, so this call still returns null.
                if (!Ranks.TryGetValue(level, out ranks) && model != null)
                    Services.SqlLiteService.GetScores(level, scores =>
                    {
                        UpdateRanks(level, scores);
                    });
            }
            return ranks;
        }

        public void Refresh()
        {
            if (isInProgress)
                return;
            isInProgress = true;
            if (levels == null)
            {
                Services.SqlLiteService.GetLevelsOrderedAsc(OnLevelsLoaded);
            }
            else
            {
                DownloadLevelsIfNecessary();
            }
        }
        private void OnLevelsLoaded(SortedList<int, LevelModel> levels)
        {
            this.levels = levels;
            DownloadLevelsIfNecessary();
        }

        private void DownloadLevelsIfNecessary(ITween tween = null)
        {
            var nextLevel = GetNextLevelToLoad();
            // The chain ends once the next missing level is above the player's level, e.g. levels
            // 1 to 7 cached with the player at 7 gives 8 and stops.
            if (nextLevel <= Services.GameStateService.Level)
                Services.HttpService.Send(
                    new GetScoresRequest(nextLevel, Services.FriendService.GetFriendsIds(seperator)),
                    OnScoresDownloadSuccess,
                    OnScoresDownloadFailed);
            else
                isInProgress = false;
        }

        /// <summary>
        /// Returns the first missing level number, counting from 1: keys 1, 2, 4 give 3; keys 1, 2,
        /// 3 give 4; no keys give 1.
        /// </summary>
        private int GetNextLevelToLoad()
        {
            var preLevel = 0;
            for (var i=0; i < levels.Keys.Count; i++)
            {
                var level = levels.Keys[i];
                if (level - preLevel > 1)
                    return preLevel + 1;
                preLevel = level;
            }
            return preLevel + 1;
        }

        private void OnScoresDownloadSuccess(GetScoresRequest request)
        {
            OnScoresUpdateSuccess(request);
            // Each success moves on to the next missing level, so levels download one after
            // another.
            DownloadLevelsIfNecessary();
        }

        private void OnScoresDownloadFailed(int obj)
        {
            // Retries the chain after 30 seconds; isInProgress stays set meanwhile, so Refresh
            // calls are ignored.
            Services.TweenService.Delay(secondsAfterFail, DownloadLevelsIfNecessary);
        }


        private void OnScoresUpdateSuccess(GetScoresRequest request)
        {
            // Also adds a new level to the in-memory list, which closes the gap GetNextLevelToLoad
            // finds next.
            var level = GetOrCreateLevelModel(request);
            Services.SqlLiteService.UpsertScores(request.Level, request.Scores);
            Services.SqlLiteService.UpsertLevel(level);
            UpdateRanks(request.Level, request.Scores);
        }

        private void UpdateRanks(int level, List<ScoreModel> scores)
        {
            if (Ranks.ContainsKey(level))
                Ranks[level] = GetRanks(scores);
            else
                Ranks.Add(level, GetRanks(scores));

            Services.EventService.RankRefreshed(level);
        }
        
        /// <summary>
        /// Pairs each score with the friend found by the score's id, keeping the scores' order.
        /// </summary>
        private List<GamerRank> GetRanks(List<ScoreModel> scores)
        {
            var ranks = new List<GamerRank>();
            for (var i = 0; i < scores.Count; i++)
            {
                ranks.Add(new GamerRank()
                {
                    friend = Services.FriendService.GetFriend(scores[i].Id),
                    score = scores[i]
                });
            }
            return ranks;
        }
        
        private LevelModel GetOrCreateLevelModel(GetScoresRequest request)
        {
            LevelModel level = null;
            if (levels.TryGetValue(request.Level, out level))
                level.LastUpdate = DateTime.Now;
            else
            {
                level = new LevelModel(request.Level, DateTime.Now);
                levels.Add(request.Level, level);
            }

            return level;
        }
    }
}
