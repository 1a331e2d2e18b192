// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the Graph API's answers for the one local test user.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    // "/me" (or the user's id) answers the user; "/me/permissions" the granted permissions; "/me/picture" the picture;
    // every other read ("/me/friends", "/me/apprequests", "/me/invitable_friends", other ids) answers an empty list;
    // DELETE answers success; POST answers a new id. Without a login every call answers an error.
    internal static class GraphStandIn
    {
        public static GraphResult Answer(string query, HttpMethod method)
        {
            if (!FB.IsLoggedIn)
            {
                return new GraphResult("An active access token must be used to query information about the current user.");
            }

            var path = query ?? "";
            var q = path.IndexOf('?');
            if (q >= 0)
            {
                path = path.Substring(0, q);
            }
            var segments = path.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

            if (method == HttpMethod.DELETE)
            {
                return new GraphResult(new Dictionary<string, object> { { "success", true } });
            }
            if (method == HttpMethod.POST)
            {
                return new GraphResult(new Dictionary<string, object> { { "id", FB.NextId() } });
            }

            var userId = FacebookStandIn.UserId;
            var isMe = segments.Length > 0 && (segments[0] == "me" || segments[0] == userId);
            if (isMe && segments.Length == 1)
            {
                return new GraphResult(User());
            }
            if (isMe && segments.Length == 2 && segments[1] == "permissions")
            {
                return new GraphResult(Permissions());
            }
            if (isMe && segments.Length == 2 && segments[1] == "picture")
            {
                return new GraphResult(new Dictionary<string, object> { { "data", Picture() } });
            }
            return new GraphResult(new Dictionary<string, object> { { "data", new List<object>() } });
        }

        private static Dictionary<string, object> User()
        {
            var user = new Dictionary<string, object>
            {
                { "id", FacebookStandIn.UserId },
                { "name", FacebookStandIn.UserName },
                { "locale", "en_US" },
                { "picture", new Dictionary<string, object> { { "data", Picture() } } }
            };
            if (!string.IsNullOrEmpty(FacebookStandIn.UserEmail))
            {
                user.Add("email", FacebookStandIn.UserEmail);
            }
            return user;
        }

        private static Dictionary<string, object> Picture()
        {
            return new Dictionary<string, object> { { "url", FacebookStandIn.PictureUrl }, { "is_silhouette", false } };
        }

        private static Dictionary<string, object> Permissions()
        {
            var list = new List<object>();
            foreach (var permission in AccessToken.CurrentAccessToken.Permissions)
            {
                list.Add(new Dictionary<string, object> { { "permission", permission }, { "status", "granted" } });
            }
            return new Dictionary<string, object> { { "data", list } };
        }
    }
}
