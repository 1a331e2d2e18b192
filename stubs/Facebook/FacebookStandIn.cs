// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the settings of its one local test user.
using System;

namespace Facebook.Unity
{
    // Each value is, in order: what a test set here, the environment variable, a plain default.
    public static class FacebookStandIn
    {
        private static string userId;
        private static string userName;
        private static string userEmail;
        private static string pictureUrl;
        private static int cancelNext;

        // WELNEVAN_FB_USER_ID, default "100000000000001".
        public static string UserId
        {
            get { return userId ?? FromEnvironment("WELNEVAN_FB_USER_ID", "100000000000001"); }
            set { userId = value; }
        }

        // WELNEVAN_FB_USER_NAME, default "Test User".
        public static string UserName
        {
            get { return userName ?? FromEnvironment("WELNEVAN_FB_USER_NAME", "Test User"); }
            set { userName = value; }
        }

        // WELNEVAN_FB_USER_EMAIL, default none (the /me answer then has no email).
        public static string UserEmail
        {
            get { return userEmail ?? FromEnvironment("WELNEVAN_FB_USER_EMAIL", ""); }
            set { userEmail = value; }
        }

        // WELNEVAN_FB_USER_PICTURE, default "" (no picture).
        public static string PictureUrl
        {
            get { return pictureUrl ?? FromEnvironment("WELNEVAN_FB_USER_PICTURE", ""); }
            set { pictureUrl = value; }
        }

        // Test-only: the next login answers as when the person closes the login dialog (cancelled, no token).
        public static void CancelNextLogin()
        {
            System.Threading.Interlocked.Exchange(ref cancelNext, 1);
        }

        internal static bool TakeCancelNextLogin()
        {
            return System.Threading.Interlocked.Exchange(ref cancelNext, 0) == 1;
        }

        private static string FromEnvironment(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
