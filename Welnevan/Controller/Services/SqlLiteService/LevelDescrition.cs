/*
 * Table and column names for the levels table, shared by the level commands.
 */
namespace Welnevan.Controller.Services.SqlLiteService {

    public static class LevelDescription {

        public static readonly string TableName = "pica_levels";
        public static readonly string LevelColumn = "level";
        public static readonly string TimeColumn = "time";
    }
}
