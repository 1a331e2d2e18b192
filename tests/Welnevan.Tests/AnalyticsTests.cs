using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Amazon.KinesisFirehose;
using Newtonsoft.Json.Linq;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // Analytics and telemetry as the game sends them while a person plays: GameAnalytics, HUF and Firebase take their
    // events at once; the telemetry records (DataStoreService) wait in SQLite until the background runner delivers them
    // to Kinesis Firehose, whose stand-in appends each record to its stream's file.
    public class AnalyticsTests
    {
        /// <summary>
        /// The stream names (car-&lt;name&gt;-test) and the awsFirehoseEnv written into the
        /// parameters both use this, so the two always agree.
        /// </summary>
        private const string Env = "test";

        [Fact]
        public void TheBootAndAWonLevelSendTheirEventsAndTheTelemetryReachesFirehose()
        {
            // A temporary copy of the resources. The finally deletes it once the session is
            // disposed.
            var resources = ResourcesWithTelemetry();
            // The pool is made busy before the session starts, so the work the game queues while
            // starting waits behind it.
            var busy = BusyPool();
            try
            {
                using (var session = Session.Start(resourcesPath: resources))
                {
                    // The store the records wait in is made as the game starts, not left to the pool (busy here, as on a
                    // slow phone), whose thread may come after the runner's first pass: then no record would ever be sent.
                    Assert.True(File.Exists(Path.Combine(session.DataPath, "datastore_event.db")), "no event store at the start");
                    // The pool's threads are freed only after the store check. What the game
                    // queued meanwhile then runs.
                    busy.Set();
                    var log = new StringBuilder(session.StartOutput);
                    Until(session, log, "RodoScreen");
                    log.Append(session.Run("click ButtonOk"));
                    Until(session, log, "arrow/Arrow.prefab");
                    log.Append(session.Run("seconds 5"));
                    // One tap on the last arrow column wins level 1.
                    PlayTests.Tap(session, PlayTests.Columns(session.Run("screen")).Last());
                    Until(session, log, "FinishLevelComplitedScreen");
                    // Next: the win popup logs the choice and the popup of level 2 opens.
                    log.Append(session.Run("click ButtonRetry"));
                    Until(session, log, "LevelStart");

                    // The boot, the consent and the won level 1, as GameAnalytics, HUF and Firebase were told.
                    var printed = log.ToString();
                    foreach (var call in new[]
                    {
                        "[GameAnalytics stand-in] design StartLoadingNewUser", "[GameAnalytics stand-in] design LoadingComplete",
                        "[HUF stand-in] event launch ", "[GameAnalytics stand-in] design GDPR:accepted", "[HUF stand-in] consent True",
                        "[Firebase stand-in] analytics collection enabled", "[GameAnalytics stand-in] design LevelStarted:0001",
                        "[GameAnalytics stand-in] design LevelStars:0001:1", "[GameAnalytics stand-in] design LevelWon:0001:",
                    })
                    {
                        Assert.Contains(call, printed);
                    }
                    // Both strings were found above, so neither index is -1 and this compares
                    // their real order.
                    Assert.True(printed.IndexOf("design StartLoadingNewUser", StringComparison.Ordinal) < printed.IndexOf("design LoadingComplete", StringComparison.Ordinal));

                    // The telemetry reaches Firehose in the background, in real time: one session, its device, the
                    // loading's start and end, and the game of level 1 from its start to the win popup's Next.
                    var sessionRecord = Records(session, "session", 1).Single();
                    var sessionId = (string)sessionRecord["sessionId"];
                    Assert.False(string.IsNullOrEmpty(sessionId));
                    Assert.Equal("launcher", (string)sessionRecord["source"]);
                    Assert.Equal(5, (int)sessionRecord["lifes"]);
                    var device = Records(session, "device", 1).Single();
                    Assert.Equal((string)sessionRecord["deviceId"], (string)device["deviceId"]);
                    // Sorted by name, so the order in which the two records arrive is not part of
                    // the check.
                    Assert.Equal(new[] { "loading:complete", "loading:start" }, Records(session, "action", 2).Select(r => (string)r["name"]).OrderBy(n => n));
                    // With a condition the count is not used. This waits for the Next record and
                    // returns every game record read at that point.
                    var game = Records(session, "game", 0, r => (string)r["name"] == "level:win:Next");
                    Assert.Contains(game, r => (string)r["name"] == "level:start" && (int)r["value"] == 1);
                    Assert.Contains(game, r => (string)r["name"] == "board:goal:Empty");
                    Assert.All(game, r => Assert.Equal(sessionId, (string)r["sessionId"]));
                    Assert.Single(game.Select(r => (string)r["gameId"]).Distinct());
                }
            }
            finally
            {
                // This also frees the pool when an assert fails before the gate was set. A second
                // Set changes nothing.
                busy.Set();
                // The session is already disposed here, as the using block ends before the finally
                // runs.
                Directory.Delete(resources, true);
            }
        }

        // The launch parameters of Welnevan/Resources name no Firehose environment and no GameAnalytics key: the boot
        // and the consent send nothing to either, while HUF and Firebase (no keys of their own) still take their events.
        [Fact]
        public void WithoutAFirehoseEnvironmentOrGameAnalyticsKeyTheirEventsStayUnsent()
        {
            using (var session = Session.Start())
            {
                var log = new StringBuilder(session.StartOutput);
                Until(session, log, "RodoScreen");
                log.Append(session.Run("click ButtonOk"));
                Until(session, log, "arrow/Arrow.prefab");
                // Ten rounds of 6 frames and 50 ms give 60 frames and about half a second of real
                // time for a send to show, had one been made.
                for (var i = 0; i < 10; i++)
                {
                    log.Append(session.Run("frames 6"));
                    Thread.Sleep(50);
                }
                var printed = log.ToString();
                Assert.Contains("[HUF stand-in] consent True", printed);
                Assert.DoesNotContain("[GameAnalytics stand-in]", printed);
                Assert.DoesNotContain("[AWS stand-in] firehose", printed);
                Assert.False(Directory.Exists(Path.Combine(session.DataPath, "aws", "firehose")));
            }
        }

        // The records of the stream car-<name>-test, once there are at least that many (or one meets the condition):
        // the frames go on meanwhile, each game second letting 50 ms of real time pass.
        private static List<JObject> Records(Session session, string name, int count, Func<JObject, bool> last = null)
        {
            var file = AmazonKinesisFirehoseClient.StreamFile("car-" + name + "-" + Env);
            for (var i = 0; ; i++)
            {
                var records = File.Exists(file)
                    ? File.ReadAllLines(file).Where(line => line.Length > 0).Select(JObject.Parse).ToList()
                    : new List<JObject>();
                if (last == null ? records.Count >= count : records.Any(last))
                {
                    return records;
                }
                // This is checked after each read, so there are 101 reads and at most 100 game
                // seconds (about 5 s of sleeps) before it fails, listing what arrived.
                Assert.True(i < 100, "car-" + name + "-" + Env + " holds " + records.Count + " records:\n" + string.Join("\n", records));
                session.Run("seconds 1");
                Thread.Sleep(50);
            }
        }

        // Every thread of the pool kept busy until the gate is set: items are queued until one is left waiting, and one more
        // waits behind it for a thread the pool may add, so what the game leaves to the pool meanwhile waits too.
        private static ManualResetEventSlim BusyPool()
        {
            var gate = new ManualResetEventSlim();
            // The first event is created set, so the loop body runs once. An item that has not
            // started within 100 ms ends the loop and is taken to mean no thread is free.
            for (var started = new ManualResetEventSlim(true); started.IsSet; started.Wait(100))
            {
                // Each pass makes a new event, captured by its own item, so each item reports only
                // its own start.
                var item = started = new ManualResetEventSlim();
                ThreadPool.QueueUserWorkItem(_ => { item.Set(); gate.Wait(); });
            }
            ThreadPool.QueueUserWorkItem(_ => gate.Wait());
            // None of the queued items ends until this gate is set, and setting it frees them all
            // at once.
            return gate;
        }

        // As Game.Until, keeping what the game printed meanwhile.
        private static string Until(Session session, StringBuilder log, string name, int seconds = 30)
        {
            // Each pass runs one game second, so the default of 30 passes gives 30 game seconds.
            for (var i = 0; i < seconds; i++)
            {
                log.Append(session.Run("seconds 1"));
                var screen = session.Run("screen");
                // The name must be followed by " (" at the start of a line, so "Level" does not
                // match "Level_2".
                if (screen.Split('\n').Any(line => line.TrimStart().StartsWith(name + " (", StringComparison.Ordinal)))
                {
                    return screen;
                }
            }
            throw new Exception(name + " did not show within " + seconds + " s:\n" + session.Run("screen"));
        }

        // A copy of Welnevan/Resources whose launch parameters name a Firehose environment with its key and secret,
        // and a GameAnalytics key and secret.
        private static string ResourcesWithTelemetry()
        {
            var source = GameFolders.Find().ResourcesPath;
            // A new GUID goes into the folder's name, so separate runs do not share a copy.
            var copy = Path.Combine(Path.GetTempPath(), "welnevan-resources-" + Guid.NewGuid().ToString("N"));
            Game.CopyFolder(source, copy);
            var parametersFile = Path.Combine(copy, "Parameters.json");
            var parameters = JObject.Parse(File.ReadAllText(parametersFile));
            parameters["awsFirehoseEnv"] = Env;
            parameters["awsFirehoseKey"] = "key";
            parameters["awsFirehoseSecret"] = "secret";
            parameters["gameAnalyticsKey"] = "key";
            parameters["gameAnalyticsSecret"] = "secret";
            // The file is written back whole, and the other launch parameters keep their values.
            File.WriteAllText(parametersFile, parameters.ToString());
            return copy;
        }
    }
}
