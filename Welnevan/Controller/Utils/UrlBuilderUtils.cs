/*
 * Builds a request URL from a base path. Each URI parameter is added as a path segment, and the
 * GET parameters become a query string.
 */
using System.Text;
using Welnevan.Controller.Services.HttpService;
using UnityEngine;

namespace Welnevan.Controller.Utils {
    public static class UrlBuilderUtils {
        public static string ToDevString(this IHttpRequest request, string path) {
            StringBuilder builder = new StringBuilder(path);
            if (request.UriParameters != null) {
                foreach (var u in request.UriParameters) {
                    // The "/" separator goes through the same escaping as each value before it is
                    // appended.
                    builder.Append(WWW.EscapeURL("/")).Append(WWW.EscapeURL(u.ToString()));
                }
            }

            if (request.GetParameters != null && request.GetParameters.Count > 0) {
                builder = builder.Append("?");
                foreach (var pair in request.GetParameters) {
                    // Keys are appended as they are, while values are escaped. Every pair ends
                    // with "&".
                    builder.Append(pair.Key).Append("=").Append(WWW.EscapeURL(pair.Value.ToString())).Append("&");
                }
                // Removes the final "&". For example, {a:1, b:2} ends up as "?a=1&b=2".
                builder.Remove(builder.Length - 1, 1);
            }

            return builder.ToString();
        }
    }
}
