/*
 * Deletes the pending score row that matches both the given level and score, then reports through
 * the callback, which the provider runs on the main thread.
 */
using System;
using System.Globalization;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {

    public class DeleteScoreToSendCommand : SqlQueryCommand {
        private readonly Action OnComplete;

        // Members
        public override string Query { get; set; }

        // Construction
        public DeleteScoreToSendCommand(int level, int score, Action onComplete) {
            // The integers go straight into the text with the invariant culture. If the stored
            // score for the level differs, no row matches and nothing is deleted.
            Query = string.Format(CultureInfo.InvariantCulture,
                                  "DELETE FROM {0} WHERE {1} = {2} AND {3} = {4}",
                                  ScoreToSendDescription.TableName,
                                  ScoreToSendDescription.LevelColumn, level,
                                  ScoreToSendDescription.ScoreColumn, score);
            OnComplete = onComplete;
        }

        // Interface
        public override void Complete() { OnComplete(); }
    }
}
