// Stand-in for the HTTP under Unity's WWW and UnityWebRequest (the engine is not here): real requests with .NET's HttpClient; the result shows on the first frame after the answer came.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class HttpJob : IFrameTicker
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = true })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        private readonly Task task;
        private readonly Action onDone;
        private int status;
        private string reason;
        private byte[] body = new byte[0];
        private Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private bool networkError;
        private string networkErrorText;

        internal bool done;

        internal HttpJob(string method, string url, byte[] content, IDictionary<string, string> requestHeaders, int timeoutSeconds, Action onDone)
        {
            this.onDone = onDone;
            Dictionary<string, string> headersCopy = requestHeaders == null ? new Dictionary<string, string>() : new Dictionary<string, string>(requestHeaders);
            task = Run(method, url, content, headersCopy, timeoutSeconds <= 0 ? 100 : timeoutSeconds);
            Lifecycle.AddPoller(this);
        }

        internal int ResponseCode
        {
            get { return done ? status : 0; }
        }

        internal byte[] Body
        {
            get { return done ? body : new byte[0]; }
        }

        internal Dictionary<string, string> Headers
        {
            get { return done ? headers : new Dictionary<string, string>(); }
        }

        internal bool IsNetworkError
        {
            get { return done && networkError; }
        }

        internal bool IsHttpError
        {
            get { return done && !networkError && status >= 400; }
        }

        // Unity's WWW.error shape: "404 Not Found"; null when it went well or is not done.
        internal string Error
        {
            get
            {
                if (!done)
                {
                    return null;
                }
                if (networkError)
                {
                    return networkErrorText;
                }
                return status >= 400 ? status + " " + reason : null;
            }
        }

        bool IFrameTicker.Tick(float deltaTime)
        {
            if (!task.IsCompleted)
            {
                return true;
            }
            done = true;
            if (onDone != null)
            {
                onDone();
            }
            return false;
        }

        private async Task Run(string method, string url, byte[] content, Dictionary<string, string> requestHeaders, int timeoutSeconds)
        {
            try
            {
                using (CancellationTokenSource cts = new CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds)))
                using (HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (content != null)
                    {
                        request.Content = new ByteArrayContent(content);
                    }
                    foreach (KeyValuePair<string, string> h in requestHeaders)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            if (request.Content == null)
                            {
                                request.Content = new ByteArrayContent(new byte[0]);
                            }
                            request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                        }
                        else if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                        {
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request, cts.Token).ConfigureAwait(false))
                    {
                        body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        status = (int)response.StatusCode;
                        reason = response.ReasonPhrase ?? response.StatusCode.ToString();
                        Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                        {
                            result[h.Key] = string.Join(", ", h.Value);
                        }
                        foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                        {
                            result[h.Key] = string.Join(", ", h.Value);
                        }
                        headers = result;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                networkError = true;
                networkErrorText = "Request timeout";
            }
            catch (Exception e)
            {
                networkError = true;
                networkErrorText = e is HttpRequestException || e is WebException ? "Cannot connect to destination host" : e.Message;
            }
        }
    }
}
