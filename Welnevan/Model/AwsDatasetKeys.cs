/*
 * Holds the string keys that name dataset entries, from scores, coins and unlocks to spin timing
 * and payment history. Each value equals its field's name. The fields are plain static fields
 * rather than const, so callers read them at run time and an assignment anywhere changes the key
 * for all of them.
 */
namespace Welnevan.Model {
    public static class AwsDatasetKeys {
        public static string id = "id";
        public static string scores = "scores";
        public static string coins = "coins";
        public static string lifes = "lifes";
        public static string unlocks = "unlocks";
        public static string lastrefilltime = "lastrefilltime";
        public static string androidIdentifier = "androidIdentifier";
        public static string testId = "testId";
        public static string lastFreeSpinTime = "lastFreeSpinTime";
        public static string freeSpinsInRow = "freeSpinsInRow";
        public static string moneySpend = "moneySpend";
        public static string skillPointsSum = "skillPointsSum";
        public static string sessionsCount = "sessionsCount";
        public static string gamesCount = "gamesCount";
        public static string name = "name";
        public static string paymentHistory = "paymentHistory";
        public static string transactionCount = "transactionCount";
    }
}
