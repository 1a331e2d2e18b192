/*
 * Stores a score waiting to be sent for a level and fires the callback when the command completes.
 */
using System;
using System.Globalization;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {

    public class UpsertScoreToSendCommand : SqlInsertCommand {
        private readonly Action OnComplete;

        // Members
        public override object[] Parameters { get; set; }
        public override string Query { get; set; }

        // Construction
        public UpsertScoreToSendCommand(int level, int score, Action onComplete) {
            // INSERT OR REPLACE on the UNIQUE level column keeps one pending score per level:
            // storing 100 and then 120 for level 4 leaves the single row (4, 120).
            Query = string.Format(CultureInfo.InvariantCulture,
                                  "INSERT OR REPLACE INTO {0}  ({1},{2}) values(@level , @score )",
                                  ScoreToSendDescription.TableName,
                                  ScoreToSendDescription.LevelColumn,
                                  ScoreToSendDescription.ScoreColumn);
            // If the database is at its size limit the insert is skipped, yet Complete still runs,
            // so the callback does not prove the row was written.
            Parameters = new object[] {level, score};
            OnComplete = onComplete;
        }

        // Interface
        public override void Complete() { OnComplete(); }
    }
}
