/*
 * Builds the CREATE TABLE statement for one level's own score table. The table name comes from the
 * level number, with a unique text id column and an integer score column.
 */
using System.Globalization;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {

    public class CreateScoresTableCommand : SqlCreateCommand {

        // Members
        public override string Query { get; set; }

        // Construction
        public CreateScoresTableCommand(int level) {
            // Because of IF NOT EXISTS, running this before every read or write of a level's
            // scores does nothing once the table exists.
            Query = string.Format(CultureInfo.InvariantCulture,
                                  "CREATE TABLE IF NOT EXISTS {0} ({1} TEXT NOT NULL UNIQUE, {2} INTEGER NOT NULL )",
                                  ScoreDescription.GetTableName(level),
                                  ScoreDescription.IdColumn,
                                  ScoreDescription.ScoreColumn);
        }
    }
}
