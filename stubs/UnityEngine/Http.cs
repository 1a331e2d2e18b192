// Stand-in for the HTTP under Unity's WWW and UnityWebRequest (the engine is not here): real requests with .NET's HttpClient.
// So that runs repeat exactly, each frame first waits (up to WaitLimit of real time in all) for the requests started
// before it, and their results show on that frame: a request made on frame N is done on frame N+1, however long the
// answer took. A request still unanswered after such a wait is left to land on whichever later frame it comes. A connection
// refused or cut ends as a network error, as on a device.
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
        // The most real time one frame waits for the answers before it goes on.
        private static readonly TimeSpan WaitLimit = TimeSpan.FromSeconds(10);

        // Started and not yet waited for in full.
        private static readonly List<HttpJob> pending = new List<HttpJob>();

        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = true })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        private readonly string description;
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
            description = method + " " + url;
            Dictionary<string, string> headersCopy = requestHeaders == null ? new Dictionary<string, string>() : new Dictionary<string, string>(requestHeaders);
            task = Run(method, url, content, headersCopy, timeoutSeconds <= 0 ? 100 : timeoutSeconds);
            Lifecycle.AddPoller(this);
            pending.Add(this);
        }

        // Called by Engine.Frame before anything else: waits for the requests started so far, at most WaitLimit in all.
        internal static void AwaitPending()
        {
            if (pending.Count == 0)
            {
                return;
            }
            Task[] tasks = new Task[pending.Count];
            for (int i = 0; i < tasks.Length; i++)
            {
                tasks[i] = pending[i].task;
            }
            // Run catches its exceptions, so the tasks never fault; WhenAll/Wait only bounds the time.
            Task.WhenAll(tasks).Wait(WaitLimit);
            foreach (HttpJob job in pending)
            {
                if (!job.task.IsCompleted)
                {
                    Console.Out.WriteLine("[HTTP] " + job.description + ": no answer after " + WaitLimit.TotalSeconds +
                        " s of real time; frames go on without waiting for it");
                }
            }
            pending.Clear();
        }

        // Engine.Reset: the requests in flight are forgotten (their pollers too).
        internal static void Reset()
        {
            pending.Clear();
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
                        if (!response.Content.Headers.Contains("Content-Length"))
                        {
                            // The server stand-in always gives the length; HttpListener closing a connection it had not
                            // answered (the server's Off) sends an empty 200 without one: the connection was cut.
                            throw new HttpRequestException("the connection was cut");
                        }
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
