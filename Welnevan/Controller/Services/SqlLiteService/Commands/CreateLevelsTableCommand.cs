/*
 * Builds the CREATE TABLE statement for the levels table. The table has a unique integer level
 * column and a numeric time column, and it is created only when missing.
 */
using System.Globalization;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {
    public class CreateLevelsTableCommand : SqlCreateCommand {

        // Members
        public override string Query { get; set; }

        // Construction
        public CreateLevelsTableCommand() {
            // The invariant culture keeps the formatted text the same whatever the device locale
            // is.
            Query = string.Format(CultureInfo.InvariantCulture, "CREATE TABLE IF NOT EXISTS {0} ({1} INTEGER NOT NULL UNIQUE, {2} NUMERIC NOT NULL )",
                                  LevelDescription.TableName,
                                  LevelDescription.LevelColumn,
                                  LevelDescription.TimeColumn);
        }
    }
}
