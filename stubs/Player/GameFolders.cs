// The Unity player's part (Unity is not here): where the game's folders are and where its servers are to listen.
using System;
using System.IO;
using System.Text.Json;

namespace Welnevan.Player
{
    public sealed class GameFolders
    {
        // The port of the server stand-in when Welnevan/Resources/Parameters.json names none.
        public const int DefaultPort = 8765;

        private GameFolders()
        {
        }

        // Welnevan/Resources: what Resources.Load reads, with Parameters.json.
        public string ResourcesPath { get; private set; }

        // Welnevan/Content: what the static host serves.
        public string ContentPath { get; private set; }

        // From Parameters.json: the port of the 127.0.0.1 URLs, the path of staticUrl, of awsApi and of cluster.
        public int Port { get; private set; }

        public string StaticPath { get; private set; }

        public string ApiPath { get; private set; }

        public string RestPath { get; private set; }

        // False when Parameters.json is missing or names no 127.0.0.1 URL: then the defaults above are used.
        public bool FromParameters { get; private set; }

        // The source tree's Welnevan/Resources and Welnevan/Content (found upwards from the program's folder), else the
        // copies beside the program; null arguments mean these.
        public static GameFolders Find(string resourcesPath = null, string contentPath = null)
        {
            string project = FindProjectFolder();
            GameFolders folders = new GameFolders
            {
                ResourcesPath = Path.GetFullPath(resourcesPath ?? Path.Combine(project, "Resources")),
                ContentPath = Path.GetFullPath(contentPath ?? Path.Combine(project, "Content")),
                Port = DefaultPort,
                StaticPath = GameServer.GameServer.DefaultStaticPath,
                ApiPath = GameServer.GameServer.DefaultApiPath,
                RestPath = GameServer.GameServer.DefaultRestPath
            };
            folders.ReadParameters();
            return folders;
        }

        private static string FindProjectFolder()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null)
            {
                string candidate = Path.Combine(dir.FullName, "Welnevan");
                if (File.Exists(Path.Combine(candidate, "Welnevan.csproj")))
                {
                    return candidate;
                }
                dir = dir.Parent;
            }
            return AppContext.BaseDirectory;
        }

        private void ReadParameters()
        {
            string file = Path.Combine(ResourcesPath, "Parameters.json");
            if (!File.Exists(file))
            {
                return;
            }
            JsonDocumentOptions options = new JsonDocumentOptions
            {
                CommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true
            };
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                Uri staticUrl = LocalUrl(doc.RootElement, "staticUrl");
                Uri awsApi = LocalUrl(doc.RootElement, "awsApi");
                Uri cluster = LocalUrl(doc.RootElement, "cluster");
                Uri any = staticUrl ?? awsApi ?? LocalUrl(doc.RootElement, "restUrl") ?? cluster;
                if (any == null)
                {
                    return;
                }
                FromParameters = true;
                Port = any.Port;
                if (staticUrl != null)
                {
                    StaticPath = staticUrl.AbsolutePath;
                }
                if (awsApi != null)
                {
                    ApiPath = awsApi.AbsolutePath;
                }
                if (cluster != null)
                {
                    RestPath = cluster.AbsolutePath;
                }
            }
        }

        private static Uri LocalUrl(JsonElement root, string field)
        {
            JsonElement value;
            Uri uri;
            if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty(field, out value) ||
                value.ValueKind != JsonValueKind.String)
            {
                return null;
            }
            // restUrl holds {playerId}/{appId}/{cluster} placeholders: only its start matters here.
            string text = value.GetString().Replace("{", "").Replace("}", "");
            if (!Uri.TryCreate(text, UriKind.Absolute, out uri) || !(uri.IsLoopback || uri.Host == "127.0.0.1"))
            {
                return null;
            }
            return uri;
        }
    }
}
