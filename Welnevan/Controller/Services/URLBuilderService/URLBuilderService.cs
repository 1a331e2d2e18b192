/*
 * Builds request URLs from the configured REST template and reports whether a request's response
 * is compressed.
 */
using System;
using System.Text;
using Welnevan.Controller.Services.TimeService;
using Welnevan.Controller.Services.HttpService;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.URLBuilderService
{
	public class URLBuilderService : IURLBuilderService
	{
		public const string SERVLET_PATH = "/data";
		public const string ANTICACHE = "antiCache";
		private ParametersBase parameters;
		protected ITimeService timeService;
		
		public URLBuilderService(ParametersBase parameters, ITimeService timeService)
		{
			this.parameters = parameters;
			this.timeService = timeService;
		}

		/// <summary>
		/// Fills the template, then appends antiCache plus the current time, the servlet path, each
		/// URI parameter as an escaped path segment, and finally the escaped query values. Example:
		/// restUrl "R/{appId}/", appId "a", time 123, UriParameters ["x"] and GetParameters {k: 1}
		/// give "R/a/antiCache123/data/x?k=1". Keys are not escaped, and a null value throws on
		/// ToString.
		/// </summary>
		public string CreateURL(IHttpRequest request)
		{
			var sb = new StringBuilder(parameters.restUrl);
			sb.Replace("{playerId}", GetPlayerId());
			sb.Replace("{appId}", parameters.appId);
			sb.Replace("{cluster}", parameters.cluster);
			sb.Append(ANTICACHE).Append(timeService.Time);
			sb.Append(SERVLET_PATH);
			if (request.UriParameters != null) {
				foreach (object o in request.UriParameters) {					
					sb.Append("/").Append(UnityEngine.WWW.EscapeURL(o.ToString()));
				}
			}

			if (request.GetParameters != null && request.GetParameters.Count > 0) {
				sb = sb.Append("?");
				foreach (KeyValuePair<string, object> o in request.GetParameters) {
					sb.Append(o.Key);
					sb.Append("=");
					sb.Append(UnityEngine.WWW.EscapeURL(o.Value.ToString()));
					sb.Append("&");
				}
				// Drops the trailing "&" after the last pair.
				sb.Remove(sb.Length-1, 1);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The base returns the fixed text "player"; subclasses can override it.
		/// </summary>
		protected virtual string GetPlayerId()
		{
			return "player";
		}

		public bool IsCompressed(IHttpRequest request)
		{
			// True only when compression is enabled and the request is a GetSettingsRequest.
			return parameters.compression && request is HttpService.Requests.GetSettingsRequest;
		}
	}
}
