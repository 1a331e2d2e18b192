/*
 * Gathers fixed game tuning values with no state or behavior: match thresholds, animation timings,
 * stage caps, refresh intervals, level and reward counts, and external addresses. Every member
 * except MoveOrder is const, so the compiler copies its value into each referencing assembly, and
 * an edit takes effect there only after a rebuild.
 */
namespace Welnevan.Model {
    public static class CarConfig {
        /// <summary>
        /// Integer match-size thresholds, kept as separate values, with the joker threshold one
        /// below the additional-move one.
        /// </summary>
        public const int JOKER_SPAWN_MATCH_COUNT = 4;
        public const int ADDITIONAL_MOVE_MIN_MATCH_COUNT = 5;
        
        /// <summary>
        /// Float timing values: balloon and wreck share the same finish (0.55) and change (1.0)
        /// values, and the color target finish matches them.
        /// </summary>
        public const float MATCH_SLEEP_UPDATE_DELAY = 0.2f;
        public const float MATCH_TARPAULIN_UPDATE_DELAY = 0.7f;
        public const float TARGET_FX_SCORE_DELAY = 0.5f;
        public const float POLICE_CAR_ENTRY_DURATION = 0.3f;
        public const float POLICE_CAR_DEPARTURE_DURATION = 0.4f;
        public const float POLICE_CAR_SLOPE_DURATION = 0.05f;
        public const float POLICE_FIELD_DESTRUCTION_DELAY = 0.05f;
        public const float STAKE_UPDATE_DELAY = 0.4f;
        public const float STAKE_FX_SCORE_DELAY = 0.1f;
        public const float CAR_RUN_FLOATING_TEXT_DELAY = 0.1f;
        public const float TIRE_CHANGE_DURATION = 0.12f;
        public const float BALLOON_FINISH_DURATION = 0.55f;
        public const float COLORTARGET_FINISH_DURATION = 0.55f;
        public const float BALLOON_CHANGE_DURATION = 1.0f;
        public const float WRECK_FINISH_DURATION = 0.55f;
        public const float WRECK_CHANGE_DURATION = 1.0f;
        public const float TARPAULIN_HIDE_DURATION = 0.4f;
        public const float BLOCKED_START_DURATION = 0.5f;
        public const float BLOCKED_END_DURATION = 0.43f;

        /// <summary>
        /// Highest stage for blocked fields; the bin, tire, balloon and wreck caps below run 1, 2,
        /// 3 and 4.
        /// </summary>
        public const int MAX_BLOCK_STAGE = 2;
        
        /// <summary>
        /// 60.0f * 1 folds to 60 at compile time, a fifth of the friends refresh delay.
        /// </summary>
        public const float SERVER_REFRESH_DELAY = 60.0f * 1;
        public const float FRIENDS_REFRESH_DELAY = 300;
        public const int TUTORIAL_ARROW_VISIBILITY_INDEX = 2;
        public const int MAX_BIN_STAGE = 1;
        public const int MAX_TIRE_STAGE = 2;
        public const int MAX_BALLOON_STAGE = 3;
        public const int MAX_WRECK_STAGE = 4;
        public const string PrivacyePolicy = "https://legal.example/privacy-policy";
        public const string TermsOfService = "https://legal.example/terms-of-service";
        public const string DORRANIA_FAQ = "https://support.example/a/traffic-puzzle/?contact=1";

        public const string GOOGLE_STORE_URL = "https://fb.me/YOUR_APP_LINK_ID";
        public const string GOOGLE_MARKET_LINK = "market://details?id=com.welnevan.beepbeepvroom";
        public const string GOOGLE_MARKET_HTTP_URL = "http://play.google.com/store/apps/details?id=com.welnevan.beepbeepvroom";
        public const int SERVER_MAINTENANCE_ERROR_CODE = 500;
        public const string SUPPORT_MAIL = "support@studio.example";
        public const float FB_TIMEOUT = 5f;
        
        /// <summary>
        /// Arrays cannot be const, so this is static readonly, which fixes the reference but not
        /// the contents. It holds the values 1 to 4 with each adjacent pair swapped.
        /// </summary>
        public static readonly int[] MoveOrder = new int[]{2, 1, 4, 3};
        public const int MAX_BOARDS_COUNT = 1000;
        public const int SPINS_IN_ROW_FOR_BONUS = 5;
        public const int SPIN_IN_ROW_BONUS = 2;
        public const int SPIN_UNLOCK_LEVEL = 13;
        public const int GARAGE_UNLOCK_LEVEL = 20;
        public const int SECOND_TUTORIAL_ID = 158;
        public const int HAPPENING_LEVELS_COUNT = 5;
        public const int ESTIMATE_MOVES_MAX_LEVEL = 30;
        public const int RATING_LOST_LEVEL = 100;
        public const int MINIEPISODE_LEVELS_COUNT = 9;
        public const int MINIEPISODE_REWARD_FIRST = 3;
        public const int MINIEPISODE_REWARD_SECOND = 6;
        /// <summary>
        /// The product folds to -3,600,000: -60 * 60 is int arithmetic, and the 1000L operand
        /// widens the result to long.
        /// </summary>
        public const long SERVER_DIFF_TIME = -60 * 60 * 1000L;
        public const int HELICOPTER_ID = -1;

        public const string BOARDS_URL = "https://game-data.example/ContentData/Boards/";
        public const string AUTH = "";
    }
}
