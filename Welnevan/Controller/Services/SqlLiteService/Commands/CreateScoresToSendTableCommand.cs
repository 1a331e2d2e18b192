/*
 * Builds the CREATE TABLE statement for pending scores to send. The level column is UNIQUE, so the
 * table holds at most one row per level.
 */
using System.Globalization;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {
    public class CreateScoresToSendTableCommand : SqlCreateCommand {

        // Members
        public override string Query { get; set; }

        // Construction
        public CreateScoresToSendTableCommand() {
            // Only table and column names are formatted in; the statement carries no values.
            Query = string.Format(CultureInfo.InvariantCulture,
                                  "CREATE TABLE IF NOT EXISTS {0} ({1} INTEGER NOT NULL UNIQUE, {2} INTEGER NOT NULL )",
                                  ScoreToSendDescription.TableName,
                                  ScoreToSendDescription.LevelColumn,
                                  ScoreToSendDescription.ScoreColumn);
        }
    }
}
