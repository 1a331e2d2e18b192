/*
 * Chooses board seeds using per-board difficulty data (seed list, averages, minimums, expected
 * value) from settings, plus a per-board games-played count kept in local storage. Index and
 * BoardDifficulty hold the latest choice and carry over between calls. ChooseFirst picks by player
 * rating and counts a game. ChooseNext adjusts from how the previous seed went. ChooseLast picks
 * by games played against thresholds. BoardIdToDifficulty is filled only by the settings-set
 * event, so a Choose call before that throws KeyNotFoundException.
 */
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using Welnevan.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.PlayService.Provider
{
    public class ComplexSeedsProvider : IComplexSeedsProvider
    {
        private readonly ICarServices Services;

        /// <summary>
        /// One Random instance is shared by all the draws.
        /// </summary>
        private readonly System.Random random = new System.Random();
        private enum DificultyLevel { Win, NearMiss, Fail };

        /// <summary>
        /// Position in BoardDifficulty.seed of the last chosen seed. ChooseNext reads the average
        /// of the previous seed through it.
        /// </summary>
        public int Index;
        public BoardDifficulty BoardDifficulty;

        public readonly Dictionary<int, ComplexPlayedSeeds> IdToPlayedSeeds = new Dictionary<int, ComplexPlayedSeeds>();
        public readonly Dictionary<int, BoardDifficulty> BoardIdToDifficulty = new Dictionary<int, BoardDifficulty>();

        public ComplexSeedsProvider(ICarServices services)
        {
            Services = services;
            Services.SettingsService.OnSettingsSet += OnSettingsSet;
        }

        #region First
        public string ChooseFirst(Board mainBoard)
        {
            var ratingLevel = Services.RatingService.GetRatingLevel(mainBoard);
            // Counted and saved on every ChooseFirst, before the seed is drawn. This is the only
            // place the count grows.
            IncreaseGamesPlayed(mainBoard.Id);

            switch (ratingLevel)
            {
                case RatingLevel.Noob: return DrawRandomEasy(mainBoard.Id);
                case RatingLevel.Regular: return DrawRandom(mainBoard.Id);
                case RatingLevel.Master: return DrawRandomHard(mainBoard.Id);
            }

            // A rating outside the three cases returns null and leaves Index and BoardDifficulty
            // unchanged.
            return default(string);
        }
        #endregion

        #region Next
        public string ChooseNext(Board mainBoard, int boardId, int movesUsed)
        {
            var ratingLevel = Services.RatingService.GetRatingLevel(mainBoard);
            var ratingModifier = GetRatingModifier(ratingLevel);

            // Master subtracts 2 and Noob adds 2, so with Noob and 10 moves used the value becomes
            // 12.
            movesUsed += ratingModifier;

            // Must run before BoardDifficulty is swapped below, because delta uses the previous
            // seed's average. Example: previous average 12 and adjusted moves 12 give delta 0.
            // With expected 15 the target is 15, and the seed with the closest average is chosen.
            var delta = BoardDifficulty.average[Index] - movesUsed;

            BoardDifficulty = BoardIdToDifficulty[boardId];

            var expectedMovesLeft = BoardDifficulty.expected + delta;
            Index = List.ClosestIndex(BoardDifficulty.average, expectedMovesLeft);

            return BoardDifficulty.seed[Index];
        }
        #endregion

        #region Last
        public string ChooseLast(Board mainBoard, int boardId, int movesLeft, int[] gamesRequiredToChangeSeed)
        {
            BoardDifficulty = BoardIdToDifficulty[boardId];

            var difficultyLevel = GetDificultyLevel(mainBoard.Id, gamesRequiredToChangeSeed);

            switch (difficultyLevel)
            {
                case DificultyLevel.Fail: ChooseLastFail(mainBoard, movesLeft); break;
                case DificultyLevel.NearMiss: ChooseLastNearMiss(movesLeft); break;
                case DificultyLevel.Win: ChooseLastHelping(movesLeft); break;
            }

            return BoardDifficulty.seed[Index];
        }

        /// <summary>
        /// Targets a seed whose average is about 10 below the moves left.
        /// </summary>
        private void ChooseLastHelping(int movesLeft)
        {
            movesLeft -= 10;
            Index = List.ClosestIndex(BoardDifficulty.average, movesLeft);
        }

        /// <summary>
        /// Targets a seed whose average is about one above the moves left.
        /// </summary>
        private void ChooseLastNearMiss(int movesLeft)
        {
            movesLeft += 1;
            Index = List.ClosestIndex(BoardDifficulty.average, movesLeft);
        }

        private void ChooseLastFail(Board mainBoard, int movesLeft)
        {
            var ratingLevel = Services.RatingService.GetRatingLevel(mainBoard);
            var ratingModifier = GetRatingModifier(ratingLevel);

            // The modifier is applied the other way here: Master raises movesLeft by 2, Noob
            // lowers it by 2.
            movesLeft -= ratingModifier;

            Index = List.NextGreaterRandomIndex(BoardDifficulty.minimum, movesLeft);

            // A -1 result falls back to the seed whose minimum is closest to movesLeft.
            if (Index == -1)
            {
                Index = List.ClosestIndex(BoardDifficulty.minimum, movesLeft);
            }
        }

        private int GetRatingModifier(RatingLevel ratingLevel)
        {
            if (ratingLevel == RatingLevel.Master) { return -2; }
            if (ratingLevel == RatingLevel.Noob) { return 2; }

            return 0;
        }
        #endregion

        #region FirstMethods
        private string DrawRandom(int id)
        {
            BoardDifficulty = BoardIdToDifficulty[id];

            Index = random.Next(BoardDifficulty.seed.Count);
            return BoardDifficulty.seed[Index];
        }

        private string DrawRandomEasy(int id)
        {
            BoardDifficulty = BoardIdToDifficulty[id];
            // Easy draws come from the first up-to-three entries of GetSortedByAvg. IndexOf then
            // maps the pick back to its position in the seed list.
            var avgOrdered = BoardDifficulty.GetSortedByAvg();

            var index = random.Next(Mathf.Min(BoardDifficulty.seed.Count, 3));
            Index = BoardDifficulty.seed.IndexOf(avgOrdered[index].seed);

            return BoardDifficulty.seed[Index];
        }

        private string DrawRandomHard(int id)
        {
            BoardDifficulty = BoardIdToDifficulty[id];
            var avgOrdered = BoardDifficulty.GetSortedByAvg();

            // Hard draws come from the last up-to-three entries. With 5 seeds, random.Next(3)
            // gives 0 to 2, so the index is 4, 3 or 2.
            var index = avgOrdered.Count - random.Next(Mathf.Min(BoardDifficulty.seed.Count, 3)) - 1;
            Index = BoardDifficulty.seed.IndexOf(avgOrdered[index].seed);

            return BoardDifficulty.seed[Index];
        }

        private DificultyLevel GetDificultyLevel(int boardId, int[] gamesRequiredToChangeSeed)
        {
            var gamesPlayed = GetGamesPlayed(boardId);

            // Needs at least two thresholds. With [5, 2]: 6 or more played gives Win, 3 to 5 gives
            // NearMiss, and 2 or fewer gives Fail.
            if (gamesPlayed > gamesRequiredToChangeSeed[0]) { return DificultyLevel.Win; }
            if (gamesPlayed > gamesRequiredToChangeSeed[1]) { return DificultyLevel.NearMiss; }

            return DificultyLevel.Fail;
        }

        private int GetGamesPlayed(int boardId)
        {
            return GetPlayedSeeds(boardId).gamesPlayed;
        }

        private void IncreaseGamesPlayed(int boardId)
        {
            var playedSeeds = GetPlayedSeeds(boardId);
            playedSeeds.gamesPlayed++;

            Services.LocalStorageService.Save(playedSeeds, boardId.ToString());
        }
        #endregion

        #region Shared
        /// <summary>
        /// Each board's record is cached after first use, so storage is read at most once per
        /// board.
        /// </summary>
        private ComplexPlayedSeeds GetPlayedSeeds(int boardId)
        {
            ComplexPlayedSeeds result = null;
            if (IdToPlayedSeeds.TryGetValue(boardId, out result)) { return result; }
            return LoadOrCreatePlayedSeeds(boardId);
        }

        /// <summary>
        /// Loads the saved record keyed by the board id string, or starts a new one when none
        /// exists or the load yields null.
        /// </summary>
        private ComplexPlayedSeeds LoadOrCreatePlayedSeeds(int boardId)
        {
            ComplexPlayedSeeds result = null;
            if (Services.LocalStorageService.DoesExist<ComplexPlayedSeeds>(boardId.ToString()))
            {
                result = Services.LocalStorageService.Load<ComplexPlayedSeeds>(boardId.ToString());
            }

            if (result == null) { result = new ComplexPlayedSeeds(); }
            IdToPlayedSeeds.Add(boardId, result);

            return result;
        }

        private void OnSettingsSet()
        {
            // Rebuilt from scratch on each settings update. Board ids must be unique, since Add
            // throws on a repeat.
            BoardIdToDifficulty.Clear();
            var boardsDifficulty = Services.SettingsService.GetBoardsDifficulty();

            for (var i = 0; i < boardsDifficulty.Count; i++) { BoardIdToDifficulty.Add(boardsDifficulty[i].boardId, boardsDifficulty[i]); }
        }
        #endregion
    }
}
