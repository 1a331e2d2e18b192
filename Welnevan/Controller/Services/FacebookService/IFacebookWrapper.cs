/*
 * Declares a thinner layer over the Facebook.Unity SDK than the generic service. A single Api
 * method takes an HttpMethod instead of separate get, post and delete calls. The login methods
 * take the SDK's FacebookDelegate with an ILoginResult rather than plain success and error
 * actions. It also exposes the access token's expiration time, which the generic service contract
 * does not.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace Welnevan.Controller.Services.FacebookService
{
    public interface IFacebookWrapper
    {
        string AccessToken { get; }
        DateTime AcccessTokenExpirationTime { get; }
                
        string PlayerId { get; }
        string ApplicationId { get; }
        List<string> Permissions { get; }

        bool IsInitialized { get; }
        bool IsLoggedIn { get; }
        
        void ActivateApp();
        void LogOut();
        void Init(Action onInitComplete);
        void RefreshCurrentAccessToken(Action<string> onSuccess, Action onError);
        /// <summary>
        /// The optional WWWForm defaults to null, so callers without a request body can omit it.
        /// </summary>
        void Api(string query, HttpMethod method, Action<IGraphResult> onSuccess, WWWForm postForm = null);
        void LogInWithReadPermissions(string[] scopes ,FacebookDelegate<ILoginResult> callback);
        void LogInWithPublishPermissions(string[] scopes, FacebookDelegate<ILoginResult> callback);
        void AppRequest(
            string message,
            List<string> to,
            List<object> filters,
            List<string> excluded,
            int? maxRecipients,
            string data,
            string title,
            FacebookDelegate<IAppRequestResult> callback);
        void LogPurchase(
            float amount,
            string currency,
            Dictionary<string, object> parameters = null);
        void LogAppEvent(
            string name,
            float? value = null,
            Dictionary<string,object> parameters = null);
    }
}
