/*
 * Wraps UnityEngine.WWW so that text, texture and audio downloads and GET, form POST and JSON POST
 * requests all go through Send. Send starts a coroutine on the runner component, which this
 * service creates on its own GameObject. The coroutine waits for the request and builds a
 * RequestResponse that includes the elapsed ClientTime. It then disposes the WWW and calls the
 * success or failure callback, logging a warning first on failure. The Load methods turn a
 * RequestResponse into plain callbacks: the decoded content on success, or only the error string
 * on failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Welnevan.Controller.Services.TimeService;

namespace Welnevan.Controller.Services
{
	/// <summary>
	/// HTTP for the services over UnityEngine.WWW: each request is awaited by a coroutine on the
	/// service's own GameObject, and its callback comes on the frame the answer shows up.
	/// A request fails when the network fails or the server answers with an HTTP error (code 400 and over).
	/// </summary>
	public class WwwService : IWwwService
	{
		private const string JsonContentType = "application/json";

		private enum ResponseContent
		{
			Text,
			Texture,
			Audio
		}

		private readonly ITimeService TimeService;
		private readonly ITickerComponent runner;

		public WwwService(ICarServices services) : this(services.TimeService)
		{
		}

		public WwwService(ITimeService timeService)
		{
			TimeService = timeService;
			// The runner hosts every coroutine this service starts; Unity stops them if its
			// GameObject is destroyed.
			runner = new GameObject("WwwService").AddComponent<TickerComponent>();
		}

		public void LoadText(string url, Action<string> onLoad, Action<string> onError = null)
		{
			// onError may be null, since Fail checks it; onLoad is called without a check.
			Send(new WWW(url), response => onLoad(response.text), response => Fail(onError, response));
		}

		public void LoadTexture(string url, Action<Texture2D> onLoad, Action<string> onError = null)
		{
			Send(new WWW(url), response => onLoad(response.texture), response => Fail(onError, response), ResponseContent.Texture);
		}

		public void LoadAudioClip(string url, Action<AudioClip> onLoad, Action<string> onError = null)
		{
			Send(new WWW(url), response => onLoad(response.audio), response => Fail(onError, response), ResponseContent.Audio);
		}

		public void SendGetRequest(string url, Action<RequestResponse> onSuccess, Action<RequestResponse> onFailure)
		{
			Send(new WWW(url), onSuccess, onFailure);
		}

		public void SendPostRequest(string url, Action<RequestResponse> onSuccess, Action<RequestResponse> onFailure, Dictionary<string, string> postData)
		{
			var form = new WWWForm();
			// A null postData still sends the request, with an empty form.
			if (postData != null)
			{
				foreach (KeyValuePair<string, string> pair in postData)
				{
					form.AddField(pair.Key, pair.Value);
				}
			}
			Send(new WWW(url, form), onSuccess, onFailure);
		}

		public void SendJsonPostRequest(string url, Action<RequestResponse> onSuccess, Action<RequestResponse> onFailure, object json)
		{
			// A string is taken as already being JSON and sent unchanged; any other object is
			// serialized with JSON.Stringify.
			string body = json as string ?? JSON.Stringify(json);
			var headers = new Dictionary<string, string> { { "Content-Type", JsonContentType } };
			Send(new WWW(url, Encoding.UTF8.GetBytes(body ?? string.Empty), headers), onSuccess, onFailure);
		}

		private void Send(WWW www, Action<RequestResponse> onSuccess, Action<RequestResponse> onFailure, ResponseContent content = ResponseContent.Text)
		{
			// The start time is read here, before the request runs, so response.time covers the
			// whole wait in ClientTime units.
			runner.StartCoroutine(Wait(www, content, TimeService.ClientTime, onSuccess, onFailure));
		}

		private IEnumerator Wait(WWW www, ResponseContent content, long startTime, Action<RequestResponse> onSuccess, Action<RequestResponse> onFailure)
		{
			yield return www;

			RequestResponse response = CreateResponse(www, content, TimeService.ClientTime - startTime);
			www.Dispose();
			if (response.succeed)
			{
				if (onSuccess != null)
				{
					onSuccess(response);
				}
			}
			else
			{
				Debug.LogWarning("[WwwService] " + response.url + ": " + response.error);
				if (onFailure != null)
				{
					onFailure(response);
				}
			}
		}

		private static RequestResponse CreateResponse(WWW www, ResponseContent content, long time)
		{
			var response = new RequestResponse
			{
				url = www.url,
				code = GetStatusCode(www),
				error = www.error,
				time = time
			};
			response.succeed = string.IsNullOrEmpty(response.error);
			response.bytes = www.bytes;
			response.text = www.text;
			// A texture or audio clip is decoded only when the caller asked for it and the request
			// succeeded.
			if (response.succeed && content == ResponseContent.Texture)
			{
				response.texture = www.texture;
			}
			if (response.succeed && content == ResponseContent.Audio)
			{
				response.audio = www.GetAudioClip();
			}
			return response;
		}

		// "HTTP/1.1 200 OK" -> 200; no status (network failure) -> 0.
		private static int GetStatusCode(WWW www)
		{
			string status;
			if (www.responseHeaders == null || !www.responseHeaders.TryGetValue("STATUS", out status) || status == null)
			{
				return 0;
			}
			// For example, "HTTP/1.1 404 Not Found" splits into parts[1] = "404", giving 404; a
			// status line with no second token, or a non-numeric one, gives 0.
			string[] parts = status.Split(' ');
			int code;
			return parts.Length > 1 && int.TryParse(parts[1], out code) ? code : 0;
		}

		private static void Fail(Action<string> onError, RequestResponse response)
		{
			if (onError != null)
			{
				onError(response.error);
			}
		}
	}
}
