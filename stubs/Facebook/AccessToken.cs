// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the local test user's access token.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = new List<string>(permissions);
        }

        // Null while nobody is logged in.
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public DateTime ExpirationTime { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }

        public string UserId { get; private set; }
    }
}
