/*
 * Sits on the SDK wrapper so that each Graph read checks the login first and reports failure
 * through its error callback. Login runs Init when it is needed. On success it stores the new id
 * on the player and raises the social-connection event with true; LogOut clears the friend caches
 * and the id and raises it with false. Reads build their query from the GraphFields of the record
 * type and send it through Api. They parse the raw JSON, and an error, an empty body or a null
 * parse counts as failure. Friends arrive in pages that are gathered into one list.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using Welnevan.Controller.Services.FacebookService.Updater;
using Welnevan.Model.Facebook;

namespace Welnevan.Controller.Services.FacebookService
{
	/// <summary>
	/// The game's Facebook: signs in and out through FacebookWrapper (the SDK), reads the player, the friends
	/// and the app requests from the Graph API, and keeps the updaters that bring them into the game
	/// (FacebookUpdater: token, player, friends, ranks; RequestUpdater: the app requests).
	/// Logged out, the player has no id, token or permissions, and the Graph calls fail.
	/// </summary>
	public class FacebookService : ICarFacebookService
	{
		/// <summary>
		/// Page size for /me/friends; LoadFriendsPage follows the after cursor until the pages run
		/// out.
		/// </summary>
		private const int FriendsPageLimit = 100;

		private static readonly string[] LoginScope =
		{
			FbPermissions.PUBLIC_PROFILE,
			FbPermissions.EMAIL,
			FbPermissions.USER_FRIENDS
		};

		private readonly ICarServices Services;
		private readonly IFacebookWrapper Wrapper;

		public FacebookService(ICarServices services)
		{
			Services = services;
			// Services is assigned before CreateUpdaters because both updaters are built from it.
			Wrapper = new FacebookWrapper(services.Parameters.appId);
			CreateUpdaters();
		}

		public IFacebookUpdater Updater { get; private set; }

		public IRequestUpdater RequestUpdater { get; private set; }

		public string AccessToken
		{
			// Logged out, the result is the empty string, not null, and the same holds for
			// PlayerId.
			get { return IsLoggedIn ? Wrapper.AccessToken : string.Empty; }
		}

		public string PlayerId
		{
			get { return IsLoggedIn ? Wrapper.PlayerId : string.Empty; }
		}

		public string ApplicationId
		{
			get { return Wrapper.ApplicationId; }
		}

		public List<string> Permissions
		{
			get { return IsLoggedIn ? Wrapper.Permissions : new List<string>(); }
		}

		public bool IsInitialized
		{
			get { return Wrapper.IsInitialized; }
		}

		public bool IsLoggedIn
		{
			// The short-circuit keeps the wrapper's login state unread until the SDK is
			// initialized.
			get { return Wrapper.IsInitialized && Wrapper.IsLoggedIn; }
		}

		/// <summary>
		/// If the SDK is already initialized, onInit runs at once; otherwise it runs after the
		/// SDK's init callback and ActivateApp.
		/// </summary>
		public void Init(Action onInit)
		{
			if (Wrapper.IsInitialized)
			{
				if (onInit != null) onInit();
				return;
			}

			Wrapper.Init(() =>
			{
				Wrapper.ActivateApp();
				if (onInit != null) onInit();
			});
		}

		public void ActivateApp()
		{
			if (Wrapper.IsInitialized)
			{
				Wrapper.ActivateApp();
			}
		}

		public void RefreshAccessToken(Action<string> onSuccess, Action onError)
		{
			if (!IsLoggedIn)
			{
				if (onError != null) onError();
				return;
			}

			Wrapper.RefreshCurrentAccessToken(onSuccess, onError);
		}

		public void Login(Action onLoginSuccess, Action onLoginError)
		{
			LogInWithReadPermissions(LoginScope, onLoginSuccess, onLoginError);
		}

		/// <summary>
		/// If the SDK is not initialized, this initializes it and calls itself again from the
		/// callback; the second call then passes this check.
		/// </summary>
		public void LogInWithReadPermissions(string[] ReadScope, Action onLoginSuccess, Action onLoginError)
		{
			if (!Wrapper.IsInitialized)
			{
				Init(() => LogInWithReadPermissions(ReadScope, onLoginSuccess, onLoginError));
				return;
			}

			Wrapper.LogInWithReadPermissions(ReadScope, result =>
			{
				// Login counts as failed on a missing result, an error text, a cancel, or a
				// wrapper that is still not logged in.
				if (result == null || !string.IsNullOrEmpty(result.Error) || result.Cancelled || !Wrapper.IsLoggedIn)
				{
					Debug.Log("Facebook login failed: " + (result == null ? "no result" : result.Cancelled ? "cancelled" : result.Error));
					if (onLoginError != null) onLoginError();
					return;
				}

				// PlayerId reads the wrapper's id, which is the new login's id now that IsLoggedIn
				// holds.
				Services.PlayerService.Player.PlayerId = PlayerId;
				// Those that show or keep the connection (the settings' log-out button, the player's id, the score sender) hear of it.
				Services.EventService.SocialConnectionChange(true);
				if (onLoginSuccess != null) onLoginSuccess();
			});
		}

		public void LogOut()
		{
			if (Wrapper.IsInitialized)
			{
				Wrapper.LogOut();
			}

			// The friend caches and player id are cleared even when the SDK was never initialized.
			Services.FriendService.GameFriends.Clear();
			Services.FriendService.IdToFriend.Clear();
			Services.FriendService.LevelToFriends.Clear();
			Services.PlayerService.Player.PlayerId = string.Empty;
			// The updaters stay: the update's social promises listen to these same ones for the app's life.
			Services.EventService.SocialConnectionChange(false);
		}

		public bool HavePermission(string permission)
		{
			return Permissions.Contains(permission);
		}

		public void LoadPlayer(Action<CarFbMe> onSuccess, Action onError)
		{
			if (!IsLoggedIn)
			{
				if (onError != null) onError();
				return;
			}

			// With CarFbMe's fields this becomes
			// "/me?fields=name,email,gender,locale,picture.type(large)".
			ApiGet("/me?fields=" + Fields<CarFbMe>(), result =>
			{
				var me = IsFailed(result) ? null : JSON.Parse<CarFbMe>(result.RawResult);
				if (me == null)
				{
					if (onError != null) onError();
					return;
				}
				onSuccess(me);
			});
		}

		public void LoadFriends(Action<List<CarFbFriend>> onSuccess, Action onError)
		{
			// Paging starts with no cursor and an empty list that every page adds to.
			LoadFriendsPage(null, new List<CarFbFriend>(), onSuccess, onError);
		}

		public void LoadRequests(Action<List<FbRequest>> onSuccess, Action onError, params string[] fields)
		{
			if (!IsLoggedIn)
			{
				if (onError != null) onError();
				return;
			}

			var query = "/me/apprequests";
			// With fields "id" and "from" the query becomes "/me/apprequests?fields=id,from".
			if (fields != null && fields.Length > 0)
			{
				query += "?fields=" + string.Join(",", fields);
			}

			ApiGet(query, result =>
			{
				var requests = IsFailed(result) ? null : JSON.Parse<FbRequests>(result.RawResult);
				if (requests == null)
				{
					if (onError != null) onError();
					return;
				}
				// A reply without data gives an empty list rather than null.
				onSuccess(requests.data ?? new List<FbRequest>());
			});
		}

		public void ApiGet(string query, Action<IGraphResult> onSuccess)
		{
			Api(query, HttpMethod.GET, onSuccess, null);
		}

		public void ApiPost(string query, Action<IGraphResult> onSuccess, WWWForm postForm = null)
		{
			Api(query, HttpMethod.POST, onSuccess, postForm);
		}

		public void ApiDelete(string query, Action<IGraphResult> onSuccess, WWWForm postForm = null)
		{
			Api(query, HttpMethod.DELETE, onSuccess, postForm);
		}

		public void AppRequest(string message, List<string> to, List<object> filters, List<string> excluded, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Wrapper.AppRequest(message, to, filters, excluded, maxRecipients, data, title, callback);
		}

		/// <summary>Opens the SDK's mobile app invite dialog for the app link, with the preview image.</summary>
		public void MobileAppInvites(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
		{
			FB.Mobile.AppInvite(appLinkUrl, previewImageUrl, callback);
		}

		public void LogPurchase(float amount, string currency, Dictionary<string, object> parameters = null)
		{
			if (Wrapper.IsInitialized)
			{
				Wrapper.LogPurchase(amount, currency, parameters);
			}
		}

		public void LogAppEvent(string logEvent, float? value = null, Dictionary<string, object> parameters = null)
		{
			if (Wrapper.IsInitialized)
			{
				Wrapper.LogAppEvent(logEvent, value, parameters);
			}
		}

		/// <summary>
		/// When logged out, the request is not sent and the callback never runs, so callers that
		/// need an error path check IsLoggedIn first.
		/// </summary>
		private void Api(string query, HttpMethod method, Action<IGraphResult> onSuccess, WWWForm postForm)
		{
			if (!IsLoggedIn)
			{
				Debug.Log("Facebook " + method + " " + query + " skipped: not logged in");
				return;
			}

			Wrapper.Api(query, method, result =>
			{
				if (onSuccess != null) onSuccess(result);
			}, postForm);
		}

		private void LoadFriendsPage(string after, List<CarFbFriend> friends, Action<List<CarFbFriend>> onSuccess, Action onError)
		{
			if (!IsLoggedIn)
			{
				if (onError != null) onError();
				return;
			}

			// For example "/me/friends?fields=name,picture.type(large)&limit=100", followed by
			// "&after=" and the cursor from the second page on.
			var query = "/me/friends?fields=" + Fields<CarFbFriend>() + "&limit=" + FriendsPageLimit;
			if (!string.IsNullOrEmpty(after))
			{
				query += "&after=" + after;
			}

			ApiGet(query, result =>
			{
				var page = IsFailed(result) ? null : JSON.Parse<FbFriends<CarFbFriend>>(result.RawResult);
				if (page == null)
				{
					// A failure on any page calls onError, and the friends gathered so far are not
					// handed on.
					if (onError != null) onError();
					return;
				}

				if (page.data != null)
				{
					friends.AddRange(page.data);
				}

				var next = page.paging == null || page.paging.cursors == null ? null : page.paging.cursors.after;
				// Another page is asked for only when this page had friends, paging names a next
				// page and the after cursor is non-empty; otherwise the whole list goes to
				// onSuccess once.
				if (page.data != null && page.data.Count > 0 && page.paging.next != null && !string.IsNullOrEmpty(next))
				{
					LoadFriendsPage(next, friends, onSuccess, onError);
				}
				else
				{
					onSuccess(friends);
				}
			});
		}

		private void CreateUpdaters()
		{
			Updater = new FacebookUpdater(Services);
			RequestUpdater = new RequestUpdater(Services);
		}

		/// <summary>
		/// A result with no error text but an empty body still counts as failed.
		/// </summary>
		private static bool IsFailed(IGraphResult result)
		{
			return result == null || !string.IsNullOrEmpty(result.Error) || string.IsNullOrEmpty(result.RawResult);
		}

		private static string Fields<T>()
		{
			// Joins the type's GraphFields values with commas, e.g. "name,picture.type(large)" for
			// CarFbFriend.
			return string.Join(",", GraphFieldsAttribute.GetValue<T>());
		}
	}
}
