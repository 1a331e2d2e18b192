/*
 * Reads all id and score rows of one level's score table into a list and hands it to the callback
 * after the read. The table must exist first, which is why the provider queues the matching create
 * command just before this one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {

    public class SelectScoresCommand : SqlSelectCommand {
        private readonly int Level;
        private readonly Action<List<ScoreModel>> OnComplete;

        // Members
        public override string Query { get; set; }
        public readonly List<ScoreModel> Scores = new List<ScoreModel>();

        // Construction
        public SelectScoresCommand(int level, Action<List<ScoreModel>> onComplete) {
            Level = level;
            // The query has no ORDER BY, so the list follows whatever row order SQLite returns.
            Query = string.Format(CultureInfo.InvariantCulture, "SELECT {0},{1} FROM {2} ", ScoreDescription.IdColumn, ScoreDescription.ScoreColumn, ScoreDescription.GetTableName(level));
            OnComplete = onComplete;
        }

        // Interface
        public override void Complete() {
            OnComplete(Scores);
        }
        /// <summary>
        /// Column 0 is the text id and column 1 the integer score.
        /// </summary>
        public override void Read(IDataRecord record) {
            var score = new ScoreModel {
                Id = record.GetString(0),
                Score = record.GetInt32(1)
            };
            Scores.Add(score);
        }
    }
}
