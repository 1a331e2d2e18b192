/*
 * Writes one score into the level's own table. A row with the same id is replaced because id is
 * UNIQUE; the level only picks the table name.
 */
using System.Globalization;
using Welnevan.Model.Scores;

namespace Welnevan.Controller.Services.SqlLiteService.Commands {

    public class UpsertScoreCommand : SqlInsertCommand {

        // Members
        public override object[] Parameters { get; set; }
        public override string Query { get; set; }

        // Construction
        public UpsertScoreCommand(int level, ScoreModel score) {
            Query = string.Format(CultureInfo.InvariantCulture,
                                  "INSERT OR REPLACE INTO {0}  ({1},{2}) values(@id , @score )",
                                  ScoreDescription.GetTableName(level),
                                  ScoreDescription.IdColumn,
                                  ScoreDescription.ScoreColumn);
            // Values bind by position to @id and @score, and each placeholder needs its following
            // space for BindData's pattern to find it.
            Parameters = new object[] {score.Id, score.Score};
        }
    }
}
