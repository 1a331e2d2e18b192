using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Amazon.KinesisFirehose;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The development build (release false in the launch parameters): the logger overlay's DevButton opens the dev
    // menu, whose buttons are clicked by the text they show.
    public class DevTests
    {
        [Fact]
        public void TheDevMenuRaisesTheLevelUnlocksAllAndEndsALevelWithAWinOrALoss()
        {
            var data = Game.NewFolder();
            var resources = DevResources();
            try
            {
                PlayTests.WinLevelsBefore(data, 3);
                using (var session = Session.Start(dataPath: data, resourcesPath: resources))
                {
                    Game.Until(session, "Level_3");
                    var progress = PlayTests.Services(session).GameStateService.GameState.playerProgress;
                    Menu(session, "IncreaseLevel + 1");
                    // 3 + 1 = 4, then 4 + 10 = 14.
                    Assert.Equal(4, progress.Level);
                    Menu(session, "IncreaseLevel + 10");
                    Assert.Equal(14, progress.Level);

                    // Level 3 played from the map: Fail Game plays out its moves (the continue popup, then the loss),
                    // Complete Game reaches its objective on the retry (the win).
                    PlayTests.OpenLevelFromMap(session, 3);
                    Menu(session, "Fail Game");
                    // The continue offer comes before the loss screen.
                    Game.Until(session, "Pay2ContinueScr", 5);
                    session.Run("click ButtonClose");
                    Game.Until(session, "FinishLevelFailedScreen");
                    session.Run("click ButtonRetry");
                    Game.Until(session, "arrow/Arrow.prefab");
                    // The retried board is given five seconds before Complete Game.
                    session.Run("seconds 5");
                    Menu(session, "Complete Game");
                    Assert.Equal("Level 3 complete!", PlayTests.TextOf(Game.Until(session, "FinishLevelComplitedScreen"), "Level"));

                    // Back on the map, the levels up to 14 are open; Unlock all opens the last one, saved for the next start.
                    session.Run("click ButtonClose");
                    // At level 14 the daily spin is unlocked, so its tutorial greets the map.
                    var screen = Game.Until(session, "TutorialDailySpin");
                    Assert.True(PlayTests.IsOpen(screen, "Level_14"));
                    Assert.False(PlayTests.IsOpen(screen, "Level_15"));
                    Menu(session, "UnlockAllLevels");
                    // Progress is saved, and the next start on the same folder shows it.
                    session.Run("pause");
                }
                using (var session = Session.Start(dataPath: data, resourcesPath: resources))
                {
                    var screen = Game.Until(session, "Level_40");
                    Assert.True(PlayTests.IsOpen(screen, "Level_40"));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
                Game.DeleteFolder(resources);
            }
        }

        [Fact]
        public void TheDevMenuChangesLivesFuelAndThePayerStatusAndThePopupsFollow()
        {
            var data = Game.NewFolder();
            var resources = DevResources();
            try
            {
                PlayTests.WinLevelsBefore(data, 6);
                using (var session = Session.Start(dataPath: data, resourcesPath: resources))
                {
                    // A payer is offered no ad for the continue; reset, he is a non-payer again.
                    PlayTests.OpenLevelFromMap(session, 6);
                    // A money spend of 10 makes the player a payer, so the continue offer has no
                    // ad.
                    Menu(session, "IncreaseMoneySpend+10", "Fail Game");
                    Game.Until(session, "Pay2ContinueScr", 5);
                    session.Run("click ButtonClose");
                    Game.Until(session, "FinishLevelFailedScreen");
                    session.Run("click ButtonRetry");
                    Game.Until(session, "arrow/Arrow.prefab");
                    session.Run("seconds 5");
                    // Spend reset to 0: the ad version of the offer is back.
                    Menu(session, "SetMoneySpend=0", "Fail Game");
                    Game.Until(session, "Pay2ContinueAdsScr", 5);
                    session.Run("click ButtonClose");
                    Game.Until(session, "FinishLevelFailedScreen");
                    session.Run("click ButtonClose");

                    // Two levels lost, three lives: Refill life gives one at once, Decrease life takes one at a time.
                    var screen = Game.Until(session, "Level_6");
                    Assert.Equal("3", PlayTests.TextOf(screen, "Counter"));
                    Menu(session, "RefillLife");
                    session.Run("seconds 1");
                    // 3 + 1 = 4 lives.
                    Assert.Equal("4", PlayTests.TextOf(session.Run("screen"), "Counter"));
                    // Four decreases take 4 to 0.
                    Menu(session, "DecreaseLife", "DecreaseLife", "DecreaseLife", "DecreaseLife");
                    screen = session.Run("screen");
                    Assert.Equal("0", PlayTests.TextOf(screen, "Counter"));

                    // No life to play level 6: the no-lives popup, which Refill life closes.
                    PlayTests.Tap(session, PlayTests.Positions(screen, "Level_6")[0]);
                    Game.Until(session, "LevelStart", 5);
                    session.Run("click ButtonPlay");
                    Assert.Equal("0", PlayTests.TextOf(Game.Until(session, "NoLivesScreen", 5), "Counter"));
                    Menu(session, "RefillLife");
                    session.Run("seconds 2");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("NoLivesScreen (", screen);
                    // 0 + 1: one life, and the no-lives popup closes.
                    Assert.Equal("1", PlayTests.TextOf(screen, "Counter"));
                    session.Run("click ButtonClose");

                    // No fuel for the mini episode: the no-fuel popup, whose tank follows Add fuel and Decrease fuel.
                    Menu(session, "RemoveAllFuels");
                    session.Run("click IconMiniEpisode/Button");
                    Game.Until(session, "MiniEpisodeView", 5);
                    session.Run("click MiniEpisodeView/ButtonPlayAnim/ButtonPlay");
                    Game.Until(session, "LevelStartMiniEpisode", 5);
                    session.Run("click LevelStartMiniEpisode/MainWindow/ButtonPlayAnim/ButtonPlay");
                    Assert.Equal("0", PlayTests.TextOf(Game.Until(session, "NoFuelScreen", 5), "TextMeshPro Text"));
                    Menu(session, "AddFuel");
                    Assert.Equal("1", PlayTests.TextOf(session.Run("screen"), "TextMeshPro Text"));
                    Menu(session, "DecreaseFuel");
                    screen = session.Run("screen");
                    Assert.Equal("0", PlayTests.TextOf(screen, "TextMeshPro Text"));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
                Game.DeleteFolder(resources);
            }
        }

        [Fact]
        public void TheDevMenuSpawnsOneMinuteEventsAndAddsSendsAndDeletesRequests()
        {
            // The settings' own happening and star race are over (their first is the one the spawned ones copy), and
            // the race needs no star to qualify.
            var content = Copy(GameFolders.Find().ContentPath, "settings/settings_en_-1.json", settings =>
            {
                // A duration of 1 means the settings' own events are over at start, so only the
                // spawned ones show.
                settings["Event"][0]["duration"] = 1;
                settings["StarRace"][0]["duration"] = 1;
                settings["StarRace"][0]["starsToQualify"] = 0;
            });
            var resources = DevResources();
            try
            {
                // With no data path, this is a new player.
                using (var session = Session.Start(resourcesPath: resources, contentPath: content))
                {
                    // Level 1 won, its Next's start of level 2 closed: the map without events.
                    var screen = PlayTests.StartLevelOne(session);
                    // The tap on the rightmost arrow wins level 1.
                    PlayTests.Tap(session, PlayTests.Columns(screen).Last());
                    Game.Until(session, "FinishLevelComplitedScreen");
                    session.Run("click ButtonRetry");
                    Game.Until(session, "LevelStart");
                    // Closing level 2's start popup leaves the player on the map.
                    session.Run("click ButtonClose");
                    session.Run("seconds 3");
                    Assert.DoesNotContain("IconEventWindow (", session.Run("screen"));

                    // Both start with a minute to go; the race, qualified at once, ranks the player first.
                    Menu(session, "SpawnOneMinuteHappening", "SpawnOneMinuteStarRace");
                    // Both events last a minute; 60 - 3 seconds gives "00m 57s".
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.Equal("00m 57s", PlayTests.TextOf(Game.Node(screen, "IconEventWindow"), "Time"));
                    Assert.Equal("00m 57s", PlayTests.TextOf(Game.Node(screen, "IconStarEvent"), "Time"));
                    Assert.Equal("#1", PlayTests.TextOf(screen, "Place_Text"));

                    // A minute later the happening is gone and the race complete: its result (first) and its reward.
                    session.Run("seconds 60");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("IconEventWindow (", screen);
                    Assert.Equal("Complete", PlayTests.TextOf(screen, "Place_Text"));
                    session.Run("click IconStarEvent/IconDailyDeal2");
                    screen = Game.Until(session, "StarEventRewardsPopup", 5);
                    Assert.Equal("1.", PlayTests.TextOf(Game.Node(screen, "PlayerContainer"), "Count"));
                    session.Run("click StarEventRewardsPopup/MainWindow/ButtonsOkAnim/ButtonOk");
                    screen = Game.Until(session, "EventYourReward", 5);
                    Assert.Equal("x500", PlayTests.TextOf(screen, "Description"));
                    var services = PlayTests.Services(session);
                    // The coins already include the 500 reward while its popup is open.
                    Assert.Equal(1000, services.GameStateService.GameState.stats.coins);
                    session.Run("click EventYourReward/ButtonOkAnim/ButtonOk");

                    // The map's message center, connected, with a friend who plays (the Facebook stand-in gives the test
                    // user none): the heart ask and reply added show in its inbox; one is sent to the friend, all are deleted.
                    var friend = new Model.Friend.Friend { playerId = "100000000000002" };
                    services.FriendService.GameFriends.Add(friend);
                    // Keyed by 2, the level the player has reached after winning level 1.
                    services.FriendService.LevelToFriends[2] = new List<Model.Friend.Friend> { friend };
                    Menu(session, "AddExpiredHeartAsk", "AddExpiredHeartReply");
                    session.Run("click MessageIcon/Button");
                    Game.Until(session, "MessageCenterScreen", 5);
                    // The inbox shows the requests only after the connect.
                    session.Run("click MessageCenterScreen/MainWindow/Empty/ButtonConnectAnim/ButtonConnect");
                    session.Run("seconds 2");
                    screen = session.Run("screen");
                    Assert.Equal("HEART_ASK asks you for a life", PlayTests.TextOf(screen, "Description"));
                    Assert.Contains("\"HEART_ASK_REPLY sent you a life\"", screen);
                    Assert.Contains("[Facebook stand-in] AppRequest", Menu(session, "RequesSend"));
                    Assert.True(services.RequestService.SentRequestsModel.IdToExpireTime.ContainsKey(friend.playerId));
                    Menu(session, "RequestDelete");
                    // Closing and reopening the message center shows the list as it is after the
                    // delete.
                    session.Run("click MessageCenterScreen/MainWindow/ButtonCloseAnim/ButtonClose");
                    session.Run("seconds 2");
                    session.Run("click MessageIcon/Button");
                    screen = Game.Until(session, "MessageCenterScreen", 5);
                    Assert.DoesNotContain("MessageCenterSlot (", screen);
                }
            }
            finally
            {
                Game.DeleteFolder(content);
                Game.DeleteFolder(resources);
            }
        }

        [Fact]
        public void TheDevMenusCrashesReachTheTelemetryAndClearCacheClearsTheSaves()
        {
            // Telemetry adds the Firehose environment "test" with its key and secret.
            var resources = DevResources(telemetry: true);
            try
            {
                using (var session = Session.Start(resourcesPath: resources))
                {
                    // The native crash and Crashlytics' are the stand-ins' calls; the not-fatal exception, thrown three
                    // times, reaches the telemetry twice (CrashService.limit), named by its frame.
                    PlayTests.StartLevelOne(session);
                    var log = Menu(session, "Crash", "CrashlyticsCrash", "ThrowNotFatal", "ThrowNotFatal", "ThrowNotFatal");
                    Assert.Contains("[Android] com.welnevan.crash.Crasher.crash()", log);
                    Assert.Contains("[Crashlytics stand-in] Crash", log);
                    // The file the Firehose client writes the "car-crash-test" stream to.
                    var file = AmazonKinesisFirehoseClient.StreamFile("car-crash-test");
                    // The records come in after a while: up to 100 rounds of one game second and
                    // 50 ms, until two lines are in the file.
                    for (var i = 0; i < 100 && (!File.Exists(file) || File.ReadAllLines(file).Length < 2); i++)
                    {
                        session.Run("seconds 1");
                        Thread.Sleep(50);
                    }
                    // Two more seconds, so a third record, if one were sent, would be in the file
                    // before the count.
                    session.Run("seconds 2");
                    // One JSON record per line.
                    var crashes = File.ReadAllLines(file).Select(JObject.Parse).ToList();
                    // Three throws, two records: CrashService.limit stops the third.
                    Assert.Equal(2, crashes.Count);
                    const string frame = "Welnevan.Controller.Services.DevService.ThrowNotFatalButton.Action";
                    Assert.All(crashes, crash => Assert.Equal(frame, (string)crash["name"]));
                    Assert.All(crashes, crash => Assert.StartsWith(frame + " () (at ", (string)crash["stackTrace"]));
                    Assert.All(crashes, crash => Assert.StartsWith("NullReferenceException: ", (string)crash["reason"]));

                    // Clear cache: the saves it names, the Cognito data and the prefs.
                    var saves = new[] { "GameState", "Settings", "Versions", "FakeFriendsSeed" }.Select(name => Path.Combine(session.DataPath, name + ".bin")).ToList();
                    Assert.All(saves, save => Assert.True(File.Exists(save)));
                    Assert.Contains("[AWS stand-in] local data wiped", Menu(session, "ClearCache"));
                    Assert.All(saves, save => Assert.False(File.Exists(save)));
                    // Prefs are wiped too: the key no longer exists.
                    Assert.False(PlayerPrefs.HasKey("rodo_accepted"));
                }
            }
            finally
            {
                Game.DeleteFolder(resources);
            }
        }

        [Fact]
        public void TheDevMenuChangesTheFrameRateTheResolutionAndTheGameSpeedAndTheKeypadTheSpeed()
        {
            var resources = DevResources();
            try
            {
                using (var session = Session.Start(resourcesPath: resources))
                {
                    Game.Until(session, "RodoScreen");
                    Menu(session, "Increase FPS", "Increase FPS");
                    Assert.Equal(9, Application.targetFrameRate);
                    Menu(session, "Decrease FPS");
                    Assert.Equal(5, Application.targetFrameRate);
                    Menu(session, "Increase Resolution");
                    // 5% larger than 1080 x 1920: 1080 x 1.05 = 1134, 1920 x 1.05 = 2016.
                    Assert.Equal(new[] { 1134, 2016 }, new[] { Screen.width, Screen.height });
                    Menu(session, "Decrease Resolution");
                    Assert.Equal(new[] { 1080, 1920 }, new[] { Screen.width, Screen.height });
                    // ChangeGameSpeed switches between 1 and 20.
                    Menu(session, "ChangeGameSpeed");
                    Assert.Equal(20f, Time.timeScale);
                    Menu(session, "ChangeGameSpeed");
                    Assert.Equal(1f, Time.timeScale);

                    // Keypad -, a frame held, slows the game by a tenth; keypad + speeds it up again.
                    session.Run("key KeypadMinus");
                    // 1 - 0.1 = 0.9, compared to three decimal places.
                    Assert.Equal(0.9f, Time.timeScale, 3);
                    session.Run("key KeypadPlus");
                    Assert.Equal(1f, Time.timeScale, 3);
                }
            }
            finally
            {
                Game.DeleteFolder(resources);
            }
        }

        // The dev menu opened, its buttons clicked in turn, the menu closed; returns what was printed meanwhile.
        private static string Menu(Session session, params string[] buttons)
        {
            // Everything printed between the two clicks is returned, so the tests can check
            // stand-alone calls in the log.
            var log = session.Run("click DevButton");
            foreach (var button in buttons)
            {
                log += session.Run("click " + button);
            }
            // The second click closes the menu.
            return log + session.Run("click DevButton");
        }

        // A development build's resources: a copy of Welnevan/Resources whose launch parameters say release false (and
        // name a Firehose environment with its key and secret, for the telemetry).
        private static string DevResources(bool telemetry = false)
        {
            return Copy(GameFolders.Find().ResourcesPath, "Parameters.json", parameters =>
            {
                parameters["release"] = false;
                if (telemetry)
                {
                    parameters["awsFirehoseEnv"] = "test";
                    parameters["awsFirehoseKey"] = "key";
                    parameters["awsFirehoseSecret"] = "secret";
                }
            });
        }

        // A copy of a game folder with one of its JSON files changed.
        private static string Copy(string source, string json, Action<JObject> change)
        {
            // The caller owns the copy and deletes it.
            var copy = Game.NewFolder();
            Game.CopyFolder(source, copy);
            var changed = JObject.Parse(File.ReadAllText(Path.Combine(copy, json)));
            change(changed);
            File.WriteAllText(Path.Combine(copy, json), changed.ToString());
            return copy;
        }
    }
}
