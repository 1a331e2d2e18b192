/*
 * Inserts a level's time, or replaces that level's row, since the level column is UNIQUE. There is
 * no callback; Complete keeps the base no-op.
 */
using System.Globalization;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {

    public class UpsertLevelCommand : SqlInsertCommand {

        // Members
        public override object[] Parameters { get; set; }
        public override string Query { get; set; }

        // Construction
        public UpsertLevelCommand(LevelModel level) {
            Query = string.Format(CultureInfo.InvariantCulture,
                                  "INSERT OR REPLACE INTO {0}  ({1},{2}) values(@level , @time )",
                                  LevelDescription.TableName,
                                  LevelDescription.LevelColumn,
                                  LevelDescription.TimeColumn);
            // BindData binds by position, so this order must match @level then @time in the query
            // text.
            Parameters = new object[] {level.Level, level.LastUpdate};
        }
    }
}
