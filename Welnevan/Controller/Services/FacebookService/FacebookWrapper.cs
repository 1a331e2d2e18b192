/*
 * Adapter over the Facebook Unity SDK's static FB class that exposes initialisation, login, Graph
 * API calls, app requests and event logging through an instance interface. The token properties
 * read the SDK's current access token on each access and cache nothing. Api adds the current token
 * to any query that lacks one before it forwards the call.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.FacebookService
{
    public class FacebookWrapper : IFacebookWrapper
    {
        public FacebookWrapper(string applicationId)
        {
            ApplicationId = applicationId;
        }

        public string ApplicationId { get; private set; }

        public bool IsInitialized { get { return FB.IsInitialized; } }

        public bool IsLoggedIn { get { return FB.IsLoggedIn; } }

        /// <summary>
        /// This and the next properties read AccessToken.CurrentAccessToken each time, so their
        /// values follow login, logout and refresh.
        /// </summary>
        public string AccessToken { get { return Facebook.Unity.AccessToken.CurrentAccessToken.TokenString; } }

        public DateTime AcccessTokenExpirationTime { get { return Facebook.Unity.AccessToken.CurrentAccessToken.ExpirationTime; } }

        public string PlayerId { get { return Facebook.Unity.AccessToken.CurrentAccessToken.UserId; } }

        public List<string> Permissions
        {
            // Returns a new list on each call, so callers can change it without affecting the
            // SDK's permission set.
            get { return new List<string>(Facebook.Unity.AccessToken.CurrentAccessToken.Permissions); }
        }

        public void ActivateApp()
        {
            FB.ActivateApp();
        }

        public void Init(Action onInitComplete)
        {
            // Passes the stored application id with fixed option values and the en_US locale; the
            // lambda calls the supplied action with no arguments once the SDK reports that
            // initialisation is complete.
            FB.Init(ApplicationId, null, true, true, true, false, true, null, "en_US", null, ()=> onInitComplete());
        }

        public void LogOut()
        {
            FB.LogOut();
        }

        public void RefreshCurrentAccessToken(Action<string> onSuccess, Action onError)
        {
            // On success, the token given to onSuccess is read back through the AccessToken
            // property, not from the result object.
            FB.Mobile.RefreshCurrentAccessToken(delegate(IAccessTokenRefreshResult result)
            {
                if (result.Error != null)
                {
                    onError();
                }
                else
                {
                    onSuccess(AccessToken);
                }
            });
        }

        public void Api(string query, HttpMethod method, Action<IGraphResult> onSuccess, WWWForm postForm = null)
        {
            string formatedQuery = query;
            // A query that already contains the text access_token anywhere is sent unchanged.
            // Otherwise the token is joined with & when a query string exists and with ? when not:
            // me?fields=id becomes me?fields=id&access_token=T, and me/friends becomes
            // me/friends?access_token=T.
            if (!query.Contains("access_token"))
            {
                if (query.Contains("?"))
                {
                    formatedQuery = query + "&access_token=" + AccessToken;
                }
                else
                {
                    formatedQuery = query + "?access_token=" + AccessToken;
                }
            }

            // Every response, failed ones included, goes to onSuccess, so callers check the result
            // themselves.
            FB.API(formatedQuery, method, delegate(IGraphResult response) { onSuccess(response); }, postForm);
        }

        public void LogInWithReadPermissions(string[] scope, FacebookDelegate<ILoginResult> callback)
        {
            FB.LogInWithReadPermissions(scope, callback);
        }

        public void LogInWithPublishPermissions(string[] scope, FacebookDelegate<ILoginResult> callback)
        {
            FB.LogInWithPublishPermissions(scope, callback);
        }

        public void AppRequest(string message, List<string> to, List<object> filters, List<string> excluded, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            // Named arguments map each parameter to the SDK's own, with excluded passed as
            // excludeIds.
            FB.AppRequest(message: message, to: to, filters: filters, excludeIds: excluded, maxRecipients: maxRecipients, data: data, title: title, callback: callback);
        }

        public void LogPurchase(float amount, string currency, Dictionary<string, object> parameters = null)
        {
            FB.LogPurchase(amount, currency, parameters);
        }

        public void LogAppEvent(string name, float? value = null, Dictionary<string, object> parameters = null)
        {
            FB.LogAppEvent(name, value, parameters);
        }
    }
}
