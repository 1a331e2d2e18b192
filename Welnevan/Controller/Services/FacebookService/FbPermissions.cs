/*
 * Holds Facebook permission names as compile-time constants.
 */
namespace Welnevan.Controller.Services.FacebookService
{
	public static class FbPermissions
	{
		/// <summary>
		/// The values are plain permission scope strings, so they must match the names Facebook
		/// expects exactly.
		/// </summary>
		public const string EMAIL = "email";
		public const string PUBLIC_PROFILE = "public_profile";
		public const string PUBLISH_ACTIONS = "publish_actions";
		public const string USER_FRIENDS = "user_friends";
		public const string USER_BIRTHDAY = "user_birthday";
	}
}
