/*
 * Fetches one pending score, if there is any, and passes it to the callback.
 */
using System;
using System.Data;
using System.Globalization;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {

    public class SelectScoreToSendCommand : SqlSelectCommand {
        private readonly Action<ScoreToSendModel> OnComplete;
        /// <summary>
        /// Stays null when the table is empty, so the callback then gets null.
        /// </summary>
        public ScoreToSendModel score;

        // Members
        public override string Query { get; set; }

        // Construction
        public SelectScoreToSendCommand(Action<ScoreToSendModel> onComplete) {
            // LIMIT 1 makes Read run at most once; with no ORDER BY, which row comes back is not
            // fixed.
            Query =
                string.Format(CultureInfo.InvariantCulture, "SELECT {0},{1} FROM {2} LIMIT 1", ScoreToSendDescription.LevelColumn, ScoreToSendDescription.ScoreColumn, ScoreToSendDescription.TableName);
            OnComplete = onComplete;
        }

        // Interface
        public override void Complete() { OnComplete(score); }
        /// <summary>
        /// Column 0 is the level and column 1 the score, in the order the SELECT lists them.
        /// </summary>
        public override void Read(IDataRecord record) { score = new ScoreToSendModel(record.GetInt32(0), record.GetInt32(1)); }
    }
}
