/*
 * Abstract base for HTTP request objects. It carries the URL, the path and query parameters, the
 * post data, the body and the success and error callbacks, and leaves each subclass to handle the
 * JSON of a successful response in OnSuccess.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welnevan.Controller.Services.HttpService
{
    [LogAttributes("HttpRequest")]
    public abstract class HttpRequest : IHttpRequest
    {
        public object[] UriParameters { get; set; }
        public Dictionary<string, object> GetParameters { get; set; }
        public Dictionary<string, string> PostData { get; protected set; }

        public object Body { get; set; }
        public Delegate SuccessCallback { get; set; }
        public Action<int> ErrorCallback { get; set; }
        public string Url { get; set; }
        public RequestResponse rawResponse { get; set; }

        public HttpRequest(Dictionary<string, object> getParameters, params object[] uriParameters)
        {
            // A null dictionary becomes an empty one, so query parameters can be read or added
            // without a null check; uriParameters is stored as passed.
            GetParameters = getParameters ?? new Dictionary<string, object>();
            UriParameters = uriParameters;
        }

        public abstract void OnSuccess(string rawJson);
    }
}
