/*
 * Declares a Facebook service contract that is generic over the player and friend model types, so
 * LoadPlayer and LoadFriends hand callers their own FbMe and FbFriend subclasses. Most operations
 * are asynchronous and report through success and error callbacks instead of return values. The
 * read-only properties expose session state such as the token, player id and granted permissions.
 * The request, invite and logging members take Facebook.Unity callback and result types directly.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Welnevan.Model.Facebook;
using UnityEngine;


namespace Welnevan.Controller.Services.FacebookService
{
    public interface IFacebookService<T,U> where T:FbMe where U:FbFriend
    {
        void Init( Action onInit);
        void RefreshAccessToken(Action<string> onSuccess,Action onError);
        void Login(Action onLoginSuccess, Action onLoginError);
        void LogInWithReadPermissions(string [] ReadScope, Action onLoginSuccess, Action onLoginError);
        void LoadPlayer(Action<T> onSuccess, Action onError);
        void LoadFriends(Action<List<U>> onSuccess, Action onError);
        /// <summary>
        /// The params array lets callers pass any number of field names, or none, after the two
        /// callbacks.
        /// </summary>
        void LoadRequests(Action<List<FbRequest>> onSuccess, Action onError, params string[] fields);        
        bool HavePermission(string permission);
        string AccessToken { get; }        
        string PlayerId { get; }
        string ApplicationId { get; }
        List<string> Permissions { get; }
        bool IsInitialized { get; }
        bool IsLoggedIn { get; }
        void ActivateApp();
        void LogOut();
        void ApiGet(string query, Action<IGraphResult> onSuccess);
        void ApiPost(string query, Action<IGraphResult> onSuccess, WWWForm postForm = null);
        void ApiDelete(string query, Action<IGraphResult> onSuccess, WWWForm postForm = null);
        void AppRequest(
            string message,
            List<string> to,
            List<object> filters,
            List<string> excluded,
            int? maxRecipients,
            string data,
            string title,
            FacebookDelegate<IAppRequestResult> callback);
        void MobileAppInvites(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback);
        void LogPurchase(float amount, string currency, Dictionary<string, object> parameters = null);
        void LogAppEvent(
            string logEvent,
            float? value = null,
            Dictionary<string, object> parameters = null);
    }
}
