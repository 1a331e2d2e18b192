// Stands in for the game's servers (the static host at Parameters.staticUrl and the REST API at Parameters.awsApi /
// cluster / restUrl): an HTTP listener on 127.0.0.1 that the player and the tests start in-process.
//
// URL scheme (paths are compared after %-decoding, so the editor's "%2F"-joined URLs become plain paths, and with
// every "antiCache<digits>" that URLBuilderService puts in removed):
//   <staticPath>...  GET: files of the content folder, see StaticHost (settings .bin made from JSON on the fly)
//   <apiPath>...     the game's REST calls that need more than storing, see GameApi (ranks, levels, contest)
//   <restPath>versions, discounts, settings  GET: a development build's content, from the static host
//   anything else    a key-value store by path, see RestStore (what is put can be got back); at the start it holds
//                    the boards of the content's settings under <restPath>boards/ (the editor's REST base, cluster)
// Off (Off()) closes the listener, so connections are refused until On().
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Welnevan.GameServer
{
    public sealed class GameServer : IDisposable
    {
        public const string DefaultStaticPath = "/static/";
        public const string DefaultApiPath = "/api/";
        public const string DefaultRestPath = "/rest/";

        private readonly object gate = new object();
        private readonly StaticHost staticHost;
        private readonly GameApi api;
        private readonly RestStore store;
        private readonly string contentPath;
        private readonly List<string> requests = new List<string>();
        private HttpListener listener;
        private bool disposed;

        // contentPath: the folder the static host serves (Welnevan/Content); staticPath and apiPath: the path parts
        // of Parameters.staticUrl and Parameters.awsApi; restPath: the path of Parameters.cluster; clock: the time in ms
        // since 1970 (UTC) the settings are dated by (the real clock when null); levelsFile: where the players' levels are
        // kept across runs, so that friends playing one after another see each other (in memory only when null).
        public GameServer(int port, string contentPath, string staticPath = DefaultStaticPath, string apiPath = DefaultApiPath,
            string restPath = DefaultRestPath, Func<long> clock = null, string levelsFile = null)
        {
            Port = port;
            StaticPath = NormalizePrefix(staticPath);
            ApiPath = NormalizePrefix(apiPath);
            RestPath = NormalizePrefix(restPath);
            this.contentPath = contentPath;
            staticHost = new StaticHost(contentPath, clock ?? (() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
            api = new GameApi(levelsFile);
            store = new RestStore();
        }

        public int Port { get; }

        public string StaticPath { get; }

        public string ApiPath { get; }

        public string RestPath { get; }

        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public bool IsOn
        {
            get
            {
                lock (gate)
                {
                    return listener != null;
                }
            }
        }

        // Each request answered so far: "METHOD path status", in order.
        public string[] Requests
        {
            get
            {
                lock (gate)
                {
                    return requests.ToArray();
                }
            }
        }

        // Reads the settings' boards (so a change of the content shows at the next start), then listens.
        public void Start()
        {
            store.PutBoards(RestPath + "boards/", Path.Combine(contentPath, "settings", "settings_en_-1.json"));
            On();
        }

        // Starts listening (again).
        public void On()
        {
            lock (gate)
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(nameof(GameServer));
                }
                if (listener != null)
                {
                    return;
                }
                HttpListener l = new HttpListener();
                l.Prefixes.Add(Url);
                l.Start();
                listener = l;
                Task.Run(() => Accept(l));
            }
        }

        // Stops listening: new connections are refused and the requests in progress are dropped unanswered.
        public void Off()
        {
            HttpListener l;
            lock (gate)
            {
                l = listener;
                listener = null;
            }
            if (l != null)
            {
                l.Abort();
            }
        }

        public void Stop()
        {
            lock (gate)
            {
                disposed = true;
            }
            Off();
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task Accept(HttpListener l)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await l.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                HttpListenerContext c = context;
                _ = Task.Run(() => Handle(l, c));
            }
        }

        private void Handle(HttpListener l, HttpListenerContext context)
        {
            try
            {
                lock (gate)
                {
                    if (listener != l)
                    {
                        context.Response.Abort();
                        return;
                    }
                }
                HttpListenerRequest request = context.Request;
                string raw = request.RawUrl ?? "/";
                int q = raw.IndexOf('?');
                string path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q));
                path = Regex.Replace(path, "antiCache[0-9]+", "");
                path = Regex.Replace(path, "/{2,}", "/");
                Dictionary<string, string> query = ParseQuery(q < 0 ? "" : raw.Substring(q + 1));
                byte[] body;
                using (MemoryStream ms = new MemoryStream())
                {
                    request.InputStream.CopyTo(ms);
                    body = ms.ToArray();
                }
                string method = request.HttpMethod.ToUpperInvariant();

                Reply reply = Route(method, path, query, body);
                lock (gate)
                {
                    requests.Add(method + " " + path + " " + reply.Status);
                }
                HttpListenerResponse response = context.Response;
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                response.ContentLength64 = method == "HEAD" ? 0 : reply.Body.Length;
                if (method != "HEAD")
                {
                    response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                }
                response.Close();
            }
            catch (Exception)
            {
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private Reply Route(string method, string path, Dictionary<string, string> query, byte[] body)
        {
            if (path.StartsWith(ApiPath, StringComparison.Ordinal))
            {
                Reply reply = api.Handle(method, path.Substring(ApiPath.Length), query, body);
                if (reply != null)
                {
                    return reply;
                }
            }
            if ((method == "GET" || method == "HEAD") && path.StartsWith(StaticPath, StringComparison.Ordinal))
            {
                Reply reply = staticHost.Get(path.Substring(StaticPath.Length));
                if (reply != null)
                {
                    return reply;
                }
            }
            // A development build asks the REST API (Parameters.cluster) for its content: the static host's files, the
            // settings of the default locale and test.
            string name = path.StartsWith(RestPath, StringComparison.Ordinal) ? path.Substring(RestPath.Length) : "";
            if (method == "GET" && (name == "versions" || name == "discounts" || name == "settings"))
            {
                Reply reply = staticHost.Get(name == "settings" ? "settings/settings_0/settings_en_-1.bin" : name + ".json");
                if (reply != null)
                {
                    return reply;
                }
            }
            return store.Handle(method, path, body);
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString((eq < 0 ? pair : pair.Substring(0, eq)).Replace('+', ' '));
                string value = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                result[key] = value;
            }
            return result;
        }

        private static string NormalizePrefix(string prefix)
        {
            string p = string.IsNullOrEmpty(prefix) ? "/" : prefix;
            if (!p.StartsWith("/", StringComparison.Ordinal))
            {
                p = "/" + p;
            }
            if (!p.EndsWith("/", StringComparison.Ordinal))
            {
                p += "/";
            }
            return p;
        }
    }
}
