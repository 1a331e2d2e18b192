// Stands in for the game's servers: the REST data that needs no more than storing (e.g. the level editor's boards, the
// country), kept in memory by path. PUT/POST/PATCH store the body at the path and answer it back; GET answers the body
// stored at the path, or, when only paths below it were stored, a JSON array of their bodies (a listing, in path order,
// numbers by value); DELETE forgets it. A path never stored answers 404. A trailing "/" is not part of the path; the
// query is not either. The level editor's boards start as those of the game's settings (PutBoards).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Welnevan.GameServer
{
    internal sealed class RestStore
    {
        private readonly object gate = new object();
        private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>(StringComparer.Ordinal);

        public Reply Handle(string method, string path, byte[] body)
        {
            string key = Key(path);
            lock (gate)
            {
                switch (method)
                {
                    case "GET":
                    case "HEAD":
                        return Get(key);
                    case "PUT":
                    case "POST":
                    case "PATCH":
                        Entry entry = new Entry(body, IsJson(body) ? "application/json" : "text/plain");
                        entries[key] = entry;
                        return new Reply(200, entry.Body, entry.ContentType);
                    case "DELETE":
                        return entries.Remove(key) ? new Reply(200, new byte[0], "text/plain") : Reply.NotFound();
                    default:
                        return new Reply(405, Encoding.UTF8.GetBytes("Method Not Allowed"), "text/plain");
                }
            }
        }

        // Each board of the settings file (its Boards: id, name, data) at path + id, as the editor's SaveBoard puts it:
        // Id, name and Data (the board's data as JSON). No settings file, no boards.
        public void PutBoards(string path, string settingsFile)
        {
            if (!File.Exists(settingsFile))
            {
                return;
            }
            foreach (JsonNode board in JsonNode.Parse(File.ReadAllText(settingsFile))["Boards"].AsArray())
            {
                JsonObject entry = new JsonObject
                {
                    ["Id"] = (int)board["id"], ["name"] = (string)board["name"], ["Data"] = JsonNode.Parse((string)board["data"])
                };
                Handle("PUT", path + (int)board["id"], Encoding.UTF8.GetBytes(entry.ToJsonString()));
            }
        }

        private Reply Get(string key)
        {
            Entry entry;
            if (entries.TryGetValue(key, out entry))
            {
                return new Reply(200, entry.Body, entry.ContentType);
            }
            string prefix = key + "/";
            List<string> children = entries.Keys
                .Where(k => k.StartsWith(prefix, StringComparison.Ordinal) && k.IndexOf('/', prefix.Length) < 0)
                .ToList();
            if (children.Count == 0)
            {
                return Reply.NotFound();
            }
            children.Sort(CompareNatural);
            StringBuilder list = new StringBuilder("[");
            for (int i = 0; i < children.Count; i++)
            {
                Entry child = entries[children[i]];
                if (i > 0)
                {
                    list.Append(',');
                }
                string text = Encoding.UTF8.GetString(child.Body);
                list.Append(child.ContentType == "application/json" ? text : JsonSerializer.Serialize(text));
            }
            list.Append(']');
            return Reply.Json(list.ToString());
        }

        private static string Key(string path)
        {
            string key = path.TrimEnd('/');
            return key.Length == 0 ? "/" : key;
        }

        private static bool IsJson(byte[] body)
        {
            if (body.Length == 0)
            {
                return false;
            }
            try
            {
                using (JsonDocument.Parse(body))
                {
                    return true;
                }
            }
            catch (JsonException)
            {
                return false;
            }
        }

        // "boards/9" before "boards/10": runs of digits compare by value.
        private static int CompareNatural(string a, string b)
        {
            string[] pa = Regex.Split(a, "([0-9]+)");
            string[] pb = Regex.Split(b, "([0-9]+)");
            for (int i = 0; i < Math.Min(pa.Length, pb.Length); i++)
            {
                int c;
                long na, nb;
                if (long.TryParse(pa[i], out na) && long.TryParse(pb[i], out nb))
                {
                    c = na.CompareTo(nb);
                }
                else
                {
                    c = string.CompareOrdinal(pa[i], pb[i]);
                }
                if (c != 0)
                {
                    return c;
                }
            }
            return pa.Length.CompareTo(pb.Length);
        }

        private sealed class Entry
        {
            public Entry(byte[] body, string contentType)
            {
                Body = body;
                ContentType = contentType;
            }

            public byte[] Body { get; }

            public string ContentType { get; }
        }
    }
}
