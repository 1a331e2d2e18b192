// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in gives the local test user; every call answers at once,
// but a Graph API call, which goes over the network, on the next frame. An app request reaches its recipients'
// /me/apprequests (see GraphStandIn, which keeps the users and requests with the service data).
// As the SDK keeps the login on the device, the stand-in keeps the access token in the app's data folder
// (Application.persistentDataPath/FacebookAccessToken.txt): Init brings back the one the last run left, LogOut removes it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity
{
    public sealed class FB
    {
        // Ids go on from the time of the run's start, so that those of runs one after another differ.
        private static long requestCounter = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;

        private FB()
        {
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.UtcNow; }
        }

        // A new run of the app (the engine's Reset): nothing initialized, nobody logged in until Init brings back the kept login.
        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            FacebookStandIn.TakeCancelNextLogin();
        }

        // The file of the login kept on the device.
        internal static string TokenFile
        {
            get { return Path.Combine(Application.persistentDataPath, "FacebookAccessToken.txt"); }
        }

        public static void Init(
            string appId,
            string clientToken = null,
            bool cookie = true,
            bool logging = true,
            bool status = true,
            bool xfbml = false,
            bool frictionlessRequests = true,
            string authResponse = null,
            string javascriptSDKLocale = "en_US",
            HideUnityDelegate onHideUnity = null,
            InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            AccessToken.CurrentAccessToken = LoadToken();
            Log("Init " + appId + (AccessToken.CurrentAccessToken != null ? ", logged in as " + AccessToken.CurrentAccessToken.UserId : ""));
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            Log("LogOut");
            AccessToken.CurrentAccessToken = null;
            if (File.Exists(TokenFile))
            {
                File.Delete(TokenFile);
            }
        }

        public static void ActivateApp()
        {
            Log("ActivateApp");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            Log("API " + method + " " + query);
            var result = GraphStandIn.Answer(query, method);
            if (callback != null)
            {
                Lifecycle.AddPoller(new GraphAnswer(() => callback(result)));
            }
        }

        // A Graph API answer, handed to its callback at the start of the next frame.
        private sealed class GraphAnswer : IFrameTicker
        {
            private readonly Action deliver;

            public GraphAnswer(Action deliver)
            {
                this.deliver = deliver;
            }

            public bool Tick(float deltaTime)
            {
                try
                {
                    deliver();
                }
                catch (Exception e)
                {
                    // As Unity's callbacks: the exception is logged and the frame goes on.
                    Debug.LogException(e);
                }
                return false;
            }
        }

        public static void AppRequest(
            string message,
            IEnumerable<string> to = null,
            IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null,
            int? maxRecipients = null,
            string data = "",
            string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            var requestId = NextId();
            var recipients = to != null ? new List<string>(to) : new List<string>();
            var answer = new Dictionary<string, object> { { "request", requestId } };
            if (recipients.Count > 0)
            {
                answer.Add("to", string.Join(",", recipients));
            }
            Log("AppRequest " + requestId + " to [" + string.Join(",", recipients) + "] data " + data);
            foreach (var recipient in IsLoggedIn ? recipients : new List<string>())
            {
                GraphStandIn.AddRequest(requestId + "_" + recipient, recipient, data);
            }
            if (callback != null)
            {
                callback(new AppRequestResult(answer, requestId, recipients));
            }
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Log("LogAppEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : ""));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Log("LogPurchase " + logPurchase + " " + currency);
        }

        internal static string NextId()
        {
            return System.Threading.Interlocked.Increment(ref requestCounter).ToString();
        }

        internal static void Log(string message)
        {
            Debug.Log("[Facebook stand-in] " + message);
        }

        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (FacebookStandIn.TakeCancelNextLogin())
            {
                // The person closed the login dialog: the login the app had before stays as it was.
                Log("LogIn cancelled");
                if (callback != null)
                {
                    callback(LoginResult.Cancel());
                }
                return;
            }
            var granted = new List<string> { "public_profile" };
            if (AccessToken.CurrentAccessToken != null)
            {
                AddAll(granted, AccessToken.CurrentAccessToken.Permissions);
            }
            if (permissions != null)
            {
                AddAll(granted, permissions);
            }
            var userId = FacebookStandIn.UserId;
            AccessToken.CurrentAccessToken = new AccessToken("standin-token-" + userId, userId, DateTime.UtcNow.AddDays(60), granted);
            SaveToken(AccessToken.CurrentAccessToken);
            GraphStandIn.AddUser(userId, FacebookStandIn.UserName);
            Log("LogIn " + userId + " (" + string.Join(",", granted) + ")");
            if (callback != null)
            {
                callback(new LoginResult(AccessToken.CurrentAccessToken));
            }
        }

        // Lines: token, user id, expiration (UTC ticks), permissions (comma-separated).
        private static void SaveToken(AccessToken token)
        {
            File.WriteAllLines(TokenFile, new[]
            {
                token.TokenString, token.UserId, token.ExpirationTime.Ticks.ToString(), string.Join(",", token.Permissions)
            });
        }

        // The token kept by an earlier run, or null when there is none or it has expired.
        private static AccessToken LoadToken()
        {
            if (!File.Exists(TokenFile))
            {
                return null;
            }
            var lines = File.ReadAllLines(TokenFile);
            long ticks;
            if (lines.Length < 4 || !long.TryParse(lines[2], out ticks))
            {
                return null;
            }
            var expiration = new DateTime(ticks, DateTimeKind.Utc);
            if (expiration <= DateTime.UtcNow)
            {
                return null;
            }
            return new AccessToken(lines[0], lines[1], expiration, lines[3].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private static void AddAll(List<string> into, IEnumerable<string> items)
        {
            foreach (var item in items)
            {
                if (!into.Contains(item))
                {
                    into.Add(item);
                }
            }
        }

        public sealed class Mobile
        {
            private Mobile()
            {
            }

            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                var current = AccessToken.CurrentAccessToken;
                LoginResult result;
                if (current == null)
                {
                    result = new LoginResult("No access token to refresh: nobody is logged in.");
                }
                else
                {
                    AccessToken.CurrentAccessToken = new AccessToken(current.TokenString, current.UserId, DateTime.UtcNow.AddDays(60), current.Permissions);
                    SaveToken(AccessToken.CurrentAccessToken);
                    result = new LoginResult(AccessToken.CurrentAccessToken);
                }
                Log("RefreshCurrentAccessToken");
                if (callback != null)
                {
                    callback(result);
                }
            }

            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Log("AppInvite " + appLinkUrl);
                if (callback != null)
                {
                    callback(new AppInviteResult(new Dictionary<string, object> { { "didComplete", true } }));
                }
            }
        }
    }
}
