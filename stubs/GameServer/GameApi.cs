// Stands in for the game's servers: the REST calls under Parameters.awsApi whose answers are worked out from what was
// put, as the game's request classes (Welnevan/Controller/Services/HttpService/Requests) send and read them:
//   POST|PUT ranks/<playerId>/   {"level":L,"score":S}           PutScoreRequest: keeps the player's best score of level L
//   POST|PUT ranks/              {"level":L,"ids":"a,b"}         GetScoresRequest: [{"Id","Score"}] of those players at L, best first
//   POST|PUT levels/<playerId>/  {"level":L}                     UpdateLevelRequest: the player's level (kept in the levels
//                                                                file, when the server has one, for the next runs)
//   POST|PUT levels/             {"ids":"a,b"}                   GetFriendsRequest: [{"Id","Level"}] of those players who sent a level
//   GET      contest/?name=N                                     GetContestGroupRequest: {"group_id"}: one group for each contest name
//   POST|PUT contest/<group>/    {"player_id","score","timestamp","name"}  PutContestScoreRequest: the player's entry in the group
//   GET      contest/<group>/                                    GetContestGroupScoresRequest: [ContestModel] of the group, best first
//   GET      country                                             GetCountryRequest: {"code","format"}: the machine's region
//                                                                (WELNEVAN_COUNTRY, if set, names it instead)
// Any other path goes to the key-value store (RestStore): a GET of what was never put answers 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Welnevan.GameServer
{
    internal sealed class GameApi
    {
        private readonly object gate = new object();
        private readonly Dictionary<int, Dictionary<string, int>> scores = new Dictionary<int, Dictionary<string, int>>();
        private readonly Dictionary<string, int> levels = new Dictionary<string, int>(StringComparer.Ordinal);
        private readonly string levelsFile;
        private readonly Dictionary<string, List<JsonObject>> contests = new Dictionary<string, List<JsonObject>>(StringComparer.Ordinal);

        public GameApi(string levelsFile)
        {
            this.levelsFile = levelsFile;
            if (File.Exists(levelsFile))
            {
                levels = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(levelsFile));
            }
        }

        // The answer, or null when the path is not one of these calls.
        public Reply Handle(string method, string path, Dictionary<string, string> query, byte[] body)
        {
            string[] segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0 || segments.Length > 2)
            {
                return null;
            }
            bool put = method == "POST" || method == "PUT";
            bool get = method == "GET" || method == "HEAD";
            string id = segments.Length == 2 ? segments[1] : null;
            lock (gate)
            {
                switch (segments[0])
                {
                    case "ranks":
                        if (put)
                        {
                            return id == null ? QueryScores(body) : PutScore(id, body);
                        }
                        return null;
                    case "levels":
                        if (put)
                        {
                            return id == null ? QueryLevels(body) : PutLevel(id, body);
                        }
                        return null;
                    case "contest":
                        if (id == null && get)
                        {
                            string name;
                            if (!query.TryGetValue("name", out name) || name.Length == 0)
                            {
                                return Reply.BadRequest("name missing");
                            }
                            return Reply.Json(new JsonObject { ["group_id"] = name }.ToJsonString());
                        }
                        if (id != null && get)
                        {
                            return ContestScores(id);
                        }
                        if (id != null && put)
                        {
                            return PutContestScore(id, body);
                        }
                        return null;
                    case "country":
                        string country = Environment.GetEnvironmentVariable("WELNEVAN_COUNTRY");
                        return get && id == null ? Reply.Json(new JsonObject { ["code"] = string.IsNullOrEmpty(country)
                            ? System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName : country, ["format"] = "alpha2" }.ToJsonString()) : null;
                    default:
                        return null;
                }
            }
        }

        private Reply PutScore(string playerId, byte[] body)
        {
            JsonObject o = Parse(body);
            int level, score;
            if (o == null || !TryInt(o["level"], out level) || !TryInt(o["score"], out score))
            {
                return Reply.BadRequest("level and score expected");
            }
            Dictionary<string, int> ofLevel;
            if (!scores.TryGetValue(level, out ofLevel))
            {
                ofLevel = new Dictionary<string, int>(StringComparer.Ordinal);
                scores[level] = ofLevel;
            }
            int best;
            if (!ofLevel.TryGetValue(playerId, out best) || score > best)
            {
                ofLevel[playerId] = score;
            }
            return Reply.Json("{}");
        }

        private Reply QueryScores(byte[] body)
        {
            JsonObject o = Parse(body);
            int level;
            if (o == null || !TryInt(o["level"], out level))
            {
                return Reply.BadRequest("level and ids expected");
            }
            Dictionary<string, int> ofLevel;
            scores.TryGetValue(level, out ofLevel);
            JsonArray result = new JsonArray();
            foreach (string playerId in Ids(o["ids"])
                .Where(p => ofLevel != null && ofLevel.ContainsKey(p))
                .OrderByDescending(p => ofLevel[p])
                .ThenBy(p => p, StringComparer.Ordinal))
            {
                result.Add(new JsonObject { ["Id"] = playerId, ["Score"] = ofLevel[playerId] });
            }
            return Reply.Json(result.ToJsonString());
        }

        private Reply PutLevel(string playerId, byte[] body)
        {
            JsonObject o = Parse(body);
            int level;
            if (o == null || !TryInt(o["level"], out level))
            {
                return Reply.BadRequest("level expected");
            }
            levels[playerId] = level;
            if (levelsFile != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(levelsFile));
                File.WriteAllText(levelsFile, JsonSerializer.Serialize(levels));
            }
            return Reply.Json("{}");
        }

        private Reply QueryLevels(byte[] body)
        {
            JsonObject o = Parse(body);
            if (o == null)
            {
                return Reply.BadRequest("ids expected");
            }
            JsonArray result = new JsonArray();
            foreach (string playerId in Ids(o["ids"]).Where(p => levels.ContainsKey(p)))
            {
                result.Add(new JsonObject { ["Id"] = playerId, ["Level"] = levels[playerId].ToString() });
            }
            return Reply.Json(result.ToJsonString());
        }

        private Reply PutContestScore(string group, byte[] body)
        {
            JsonObject o = Parse(body);
            string playerId = o == null ? null : Text(o["player_id"]);
            if (string.IsNullOrEmpty(playerId))
            {
                return Reply.BadRequest("player_id expected");
            }
            List<JsonObject> entries;
            if (!contests.TryGetValue(group, out entries))
            {
                entries = new List<JsonObject>();
                contests[group] = entries;
            }
            entries.RemoveAll(e => Text(e["player_id"]) == playerId);
            entries.Add(o);
            return Reply.Json("{}");
        }

        private Reply ContestScores(string group)
        {
            List<JsonObject> entries;
            JsonArray result = new JsonArray();
            if (contests.TryGetValue(group, out entries))
            {
                foreach (JsonObject e in entries
                    .OrderByDescending(e => Long(e["score"]))
                    .ThenBy(e => Long(e["timestamp"])))
                {
                    result.Add(e.DeepClone());
                }
            }
            return Reply.Json(result.ToJsonString());
        }

        private static JsonObject Parse(byte[] body)
        {
            try
            {
                return JsonNode.Parse(body) as JsonObject;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static IEnumerable<string> Ids(JsonNode ids)
        {
            string text = Text(ids) ?? "";
            return text.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Distinct();
        }

        private static string Text(JsonNode node)
        {
            JsonValue v = node as JsonValue;
            if (v == null)
            {
                return null;
            }
            string s;
            if (v.TryGetValue(out s))
            {
                return s;
            }
            return v.ToJsonString();
        }

        private static bool TryInt(JsonNode node, out int value)
        {
            long l = 0;
            bool ok = TryLong(node, out l) && l >= int.MinValue && l <= int.MaxValue;
            value = (int)l;
            return ok;
        }

        private static long Long(JsonNode node)
        {
            long value;
            return TryLong(node, out value) ? value : 0;
        }

        private static bool TryLong(JsonNode node, out long value)
        {
            value = 0;
            JsonValue v = node as JsonValue;
            if (v == null)
            {
                return false;
            }
            if (v.TryGetValue(out value))
            {
                return true;
            }
            double d;
            if (v.TryGetValue(out d))
            {
                value = (long)d;
                return true;
            }
            string s;
            return v.TryGetValue(out s) && long.TryParse(s, out value);
        }
    }
}
