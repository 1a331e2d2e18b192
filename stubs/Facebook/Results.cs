// Stand-in for the Facebook SDK for Unity (Facebook.Unity): plain answers, made by the stand-in at once.
using System.Collections.Generic;

namespace Facebook.Unity
{
    internal class StandInResult : IResult
    {
        // A successful answer: the dictionary, and the same as JSON text.
        public StandInResult(IDictionary<string, object> result)
        {
            ResultDictionary = result;
            RawResult = FacebookJson.Serialize(result);
        }

        // A failed answer: the error message, and a Graph-style error as JSON text.
        public StandInResult(string error)
        {
            Error = error;
            // This stub writes the error JSON from the message with a fixed type and code,
            // whatever the error; the SDK's results work the other way, reading Error from the
            // answer the platform sends.
            RawResult = FacebookJson.Serialize(new Dictionary<string, object>
            {
                { "error", new Dictionary<string, object> { { "message", error }, { "type", "OAuthException" }, { "code", 190 } } }
            });
        }

        // A cancelled answer: no error, no data.
        protected StandInResult()
        {
            Cancelled = true;
            ResultDictionary = new Dictionary<string, object> { { "cancelled", true } };
            RawResult = FacebookJson.Serialize(ResultDictionary);
        }

        public string Error { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public string RawResult { get; private set; }

        public bool Cancelled { get; private set; }
    }

    internal sealed class LoginResult : StandInResult, ILoginResult, IAccessTokenRefreshResult
    {
        public LoginResult(AccessToken token) : base(new Dictionary<string, object>
        {
            { "access_token", token.TokenString },
            { "user_id", token.UserId },
            { "permissions", string.Join(",", token.Permissions) },
            { "expiration_timestamp", new System.DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds() }
        })
        {
            AccessToken = token;
        }

        public LoginResult(string error) : base(error)
        {
        }

        private LoginResult()
        {
        }

        // The person closed the login dialog.
        public static LoginResult Cancel()
        {
            return new LoginResult();
        }

        public AccessToken AccessToken { get; private set; }
    }

    internal sealed class GraphResult : StandInResult, IGraphResult
    {
        public GraphResult(IDictionary<string, object> result) : base(result)
        {
        }

        public GraphResult(string error) : base(error)
        {
        }
    }

    internal sealed class AppRequestResult : StandInResult, IAppRequestResult
    {
        /// <summary>
        /// The SDK's AppRequestResult reads RequestID and To from the answer's dictionary, but this
        /// stub takes them as separate arguments, so they need not match result.
        /// </summary>
        public AppRequestResult(IDictionary<string, object> result, string requestId, List<string> to) : base(result)
        {
            RequestID = requestId;
            To = to;
        }

        public string RequestID { get; private set; }

        public IEnumerable<string> To { get; private set; }
    }

    internal sealed class AppInviteResult : StandInResult, IAppInviteResult
    {
        public AppInviteResult(IDictionary<string, object> result) : base(result)
        {
        }
    }
}
