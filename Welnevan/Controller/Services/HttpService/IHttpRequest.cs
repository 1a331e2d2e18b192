/*
 * Describes one HTTP request: its URL, URI parameters, query parameters, POST data and body, its
 * success and error callbacks, and its raw response. OnSuccess receives the raw JSON text.
 */
using System;
using System.Collections.Generic;

namespace Welnevan.Controller.Services.HttpService
{
    public interface IHttpRequest
    {
        object[] UriParameters { get; set; }

        Dictionary<string, object> GetParameters { get; set; }

        Dictionary<string, string> PostData { get; }

        Delegate SuccessCallback { get; set; }

        Action<int> ErrorCallback { get; set; }

        object Body { get; }

        string Url { get; set; }

        RequestResponse rawResponse { get; set; }

        void OnSuccess(string rawJson);
    }
}
