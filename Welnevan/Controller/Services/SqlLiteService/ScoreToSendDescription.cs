/*
 * Table and column names for pending scores; level is the unique column.
 */
namespace Welnevan.Controller.Services.SqlLiteService {

    public static class ScoreToSendDescription {

        public static readonly string TableName = "pica_scores_to_send";
        public static readonly string LevelColumn = "level";
        public static readonly string ScoreColumn = "score";
    }
}
