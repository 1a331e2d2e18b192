/*
 * String key constants, gathered in one place so that each reader and writer uses the same
 * spelling. Changing a value stops the code from finding anything already stored under the old
 * key. The two values ending in _PREFIX end in an underscore and are the start of a key rather
 * than a whole key.
 */
namespace Welnevan.Model
{
	public static class PlayerPrefsConfig
	{
		public const string PLAYER_AVATAR = "playerAvatar";
		public const string PLAYER_PREF = "playerId";
		public const string GA_ID = "ga_id";
		public const string INSTALATION_DATE = "install_date";
		public const string INSTALATION_VERSION = "install_version";
		public const string FB_CONNECT_DATE = "fb_connect_date";
		public const string TEST_ID = "test_id";
		public const string DOWNLOADED_TEST_ID = "downloaded_test_id";
		public const string FX_ON = "fx_on";
		public const string MUSIC_ON = "music_on";
		public const string REVIEW_TIMES = "review_times";
		public const string LAST_REVIEW_TIME = "last_review_time";
		public const string LAST_REVIEW_VERSION = "last_review_version";
		public const string EXCHANGE_PRICE_BACKUP_PREFIX = "ExchangePriceBackup_";
		public const string DISCOUNT_PRICE_BACKUP_PREFIX = "DiscountPriceBackup_";
		/// <summary>
		/// GAME_STATE maps to the short key gs, unlike the longer names around it.
		/// </summary>
		public const string GAME_STATE = "gs";
		public const string HAPPENING_INTRO_LAST_SHOW_TIME = "happening_intro_last_show";
		public const string STAR_RACE_INTRO_LAST_SHOW_TIME = "starrace_intro_last_show";
		public const string FREE_BOOST_INTRO_LAST_SHOW_TIME = "freeboost_intro_last_show";
		public const string RODO_ACCEPTED = "rodo_accepted";
		public const string MEGABOOST_INTRO_LAST_SHOW_TIME = "megaboost_intro_last_show_time";
		public const string COUNTRY = "country";
		public const string FIRST_SPIN = "first_spin";
		public const string CURRENCY_MAP = "currency_map";
	}
}
