/*
 * Maps a level to its score table name. Negative levels use a double underscore, so 3 gives
 * pica_scores_3 and -3 gives pica_scores__3.
 */
using System;

namespace Welnevan.Controller.Services.SqlLiteService {

    public static class ScoreDescription {

        public static string GetTableName(int level) {
            if (level >= 0) return TableName + level;
            // Math.Abs throws OverflowException for int.MinValue.
            return NegativeTableName + Math.Abs(level);
        }

        public static readonly string IdColumn = "id";
        public static readonly string ScoreColumn = "score";
        private static readonly string TableName = "pica_scores_";
        private static readonly string NegativeTableName = "pica_scores__";
    }
}
