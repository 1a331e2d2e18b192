// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the Graph API's answers for the local test user, whose
// friends are the other users who logged in with the same service data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Facebook.Unity
{
    // "/me" (or the user's id) answers the user; "/me/permissions" the granted permissions; "/me/picture" the picture;
    // "/me/friends" the other users; "/me/apprequests" the app requests sent to the user; every other read
    // ("/me/invitable_friends", other ids) answers an empty list; DELETE removes the request of that id and answers
    // success; POST answers a new id. Without a login every call answers an error.
    // The users and the requests are kept with the AWS stand-in's service data (Amazon.AwsStandIn.DataPath, shared by
    // the players on this machine), in facebook/: users.txt ("id<TAB>name" a line, added at each login) and
    // requests.txt ("id<TAB>to<TAB>from id<TAB>data<TAB>created_time" a line, added by FB.AppRequest).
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
                File.WriteAllLines(RequestsFile, Lines(RequestsFile).Where(line => line[0] != segments.FirstOrDefault()).Select(Join));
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
            var me = AccessToken.CurrentAccessToken.UserId;
            var users = Users();
            if (isMe && segments.Length == 2 && segments[1] == "friends")
            {
                return new GraphResult(new Dictionary<string, object>
                {
                    { "data", users.Where(u => u.Key != me).Select(u => Person(u.Key, u.Value, true)).ToList() },
                    { "paging", new Dictionary<string, object>() }
                });
            }
            if (isMe && segments.Length == 2 && segments[1] == "apprequests")
            {
                return new GraphResult(new Dictionary<string, object>
                {
                    { "data", Lines(RequestsFile).Where(r => r[1] == me).Select(r => (object)new Dictionary<string, object>
                        { { "id", r[0] }, { "from", Person(r[2], users.ContainsKey(r[2]) ? users[r[2]] : "", false) }, { "data", r[3] }, { "created_time", r[4] } }).ToList() }
                });
            }
            return new GraphResult(new Dictionary<string, object> { { "data", new List<object>() } });
        }

        // A logged-in user is one of the users.
        public static void AddUser(string id, string name)
        {
            if (!Users().ContainsKey(id))
            {
                File.AppendAllLines(UsersFile, new[] { Join(new[] { id, name }) });
            }
        }

        // An app request from the logged-in user to that user, as /me/apprequests lists it.
        public static void AddRequest(string id, string to, string data)
        {
            var created = DateTime.UtcNow.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'+0000'", System.Globalization.CultureInfo.InvariantCulture);
            File.AppendAllLines(RequestsFile, new[] { Join(new[] { id, to, AccessToken.CurrentAccessToken.UserId, data ?? "", created }) });
        }

        private static string UsersFile
        {
            get { return Path.Combine(Amazon.AwsStandIn.Folder("facebook"), "users.txt"); }
        }

        private static string RequestsFile
        {
            get { return Path.Combine(Amazon.AwsStandIn.Folder("facebook"), "requests.txt"); }
        }

        private static Dictionary<string, string> Users()
        {
            var users = new Dictionary<string, string>();
            foreach (var user in Lines(UsersFile))
            {
                users[user[0]] = user[1];
            }
            return users;
        }

        private static List<string[]> Lines(string file)
        {
            return File.Exists(file) ? File.ReadAllLines(file).Where(line => line.Length > 0).Select(line => line.Split('\t')).ToList() : new List<string[]>();
        }

        // The fields kept tab-separated: a tab or line break in a name or data becomes a space.
        private static string Join(string[] fields)
        {
            return string.Join("\t", fields.Select(f => f.Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' ')));
        }

        // A user as a friend (with the picture) or as a request's sender.
        private static Dictionary<string, object> Person(string id, string name, bool picture)
        {
            var person = new Dictionary<string, object> { { "id", id }, { "name", name } };
            if (picture)
            {
                person.Add("picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "" } } } });
            }
            return person;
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
