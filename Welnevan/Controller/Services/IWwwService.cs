/*
 * Fetches text, textures and audio clips by url through load callbacks. It also sends GET, form
 * POST and JSON POST requests whose success and failure callbacks receive a RequestResponse.
 * RatingLevel is declared alongside.
 */
using System;

using System.Collections.Generic;

using UnityEngine;

namespace Welnevan.Controller.Services
{
	public interface IWwwService
	{
		/// <summary>
		/// onError defaults to null for all three loaders, so callers may leave out error handling.
		/// </summary>
		void LoadText (string url, Action<string> onLoad, Action<string> onError = null);
		void LoadTexture (string url, Action<Texture2D> onLoad, Action<string> onError = null);
		void LoadAudioClip (string url, Action<AudioClip> onLoad, Action<string> onError = null);
		void SendGetRequest (string url, Action<RequestResponse> onSuccess, Action<RequestResponse> onFailure);
		void SendPostRequest (string url, Action<RequestResponse> onSuccess, Action<RequestResponse> onFailure, Dictionary<string, string> postData);
		void SendJsonPostRequest (string url, Action<RequestResponse> onSuccess, Action<RequestResponse> onFailure, object json);
	}

	/// <summary>
	/// The values are fixed explicitly at 0, 1 and 2, so their integers do not depend on
	/// declaration order.
	/// </summary>
	public enum RatingLevel
	{
		Regular = 0,
		Master = 1,
		Noob = 2
	}
}
