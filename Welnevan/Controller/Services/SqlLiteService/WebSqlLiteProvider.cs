/*
 * Keeps levels, scores and pending scores in memory behind the same interface as the SQLite
 * provider. Nothing is saved, and every callback runs on the calling thread before the method
 * returns.
 */
using System;
using System.Collections.Generic;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService {

    public class WebSqlLiteProvider : ISqlLiteProvider {

        // Members
        public readonly Dictionary<int, List<ScoreModel>> Scores = new Dictionary<int, List<ScoreModel>>();
        public readonly Dictionary<int, ScoreToSendModel> ScoresToSend = new Dictionary<int, ScoreToSendModel>();
        public readonly SortedList<int, LevelModel> Levels = new SortedList<int, LevelModel>();

        // Interface
        public void Init() { }
        /// <summary>
        /// Hands out the live list itself, so later upserts show up in it and the caller's edits
        /// change the stored data.
        /// </summary>
        public void GetLevelsOrderedAsc(Action<SortedList<int, LevelModel>> onComplete) { onComplete(Levels); }
        public void UpsertLevel(LevelModel level) {
            if (Levels.ContainsKey(level.Level)) Levels[level.Level] = level; else Levels.Add(level.Level, level);
        }
        public void GetScores(int level, Action<List<ScoreModel>> onComplete) {
            List<ScoreModel> scores = null;
            Scores.TryGetValue(level, out scores);
            // The callback gets null when no scores were stored for the level.
            onComplete(scores);
        }
        public void UpsertScores(int level, List<ScoreModel> scores) {
            // Stores the caller's list object and replaces the whole set for that level, where the
            // SQLite version merges rows by id.
            if (Scores.ContainsKey(level)) Scores[level] = scores; else Scores.Add(level, scores);
        }
        public void UpsertScoreToSend(int level, int score, Action onComplete) {
            if (ScoresToSend.ContainsKey(level)) ScoresToSend[level] = new ScoreToSendModel(level, score); else ScoresToSend.Add(level, new ScoreToSendModel(level, score));
            onComplete();
        }
        public void GetScoreToSend(Action<ScoreToSendModel> onComplete) {
            if (ScoresToSend.Count == 0) {
                onComplete(null);
                return;
            }
            // Dictionary enumeration order is not specified, so which pending score comes first is
            // not fixed.
            using (var enumerator = ScoresToSend.Values.GetEnumerator()) {
                enumerator.MoveNext();
                onComplete(enumerator.Current);
            }
        }
        public void DeleteScoreToSend(int level, int score, Action onComplete) {
            ScoreToSendModel toSend;
            ScoresToSend.TryGetValue(level, out toSend);
            // Removes the entry only when the stored score equals the one given, so a newer score
            // stored for that level stays; the callback runs either way.
            if (toSend != null && toSend.score == score) ScoresToSend.Remove(level);
            onComplete();
        }
    }
}
