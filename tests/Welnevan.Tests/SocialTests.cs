using System;
using System.IO;
using System.Linq;
using System.Threading;
using Amazon;
using Facebook.Unity;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // Facebook, friends' ranks, the cloud save and invites, as the player meets them on the map and the level popups.
    public class SocialTests
    {
        [Fact]
        public void TheLevelPopupConnectsWithFacebookTheSettingsLogOutAndACancelledLoginShowsTheFailure()
        {
            // Every test works in its own new data folder, which the finally block deletes even
            // when an assertion fails.
            var data = Game.NewFolder();
            try
            {
                // Only level 1 is won, with 1000 points, so level 1's popup has a score to rank.
                PlayerWithLevelsWon(data, 2);
                using (var session = Session.Start(dataPath: data))
                {
                    var screen = OpenLevelStart(session, 1);
                    var list = Game.Node(screen, "FriendsList");
                    Assert.Contains("ButtonConnect (", list);

                    // The login, then the update (the progress synchronized, the Facebook player and the ranks loaded).
                    session.Run("click ButtonConnect");
                    // The name is matched with its quotes, as a text node shows it, so a longer
                    // name that contains it does not count.
                    screen = Until(session, s => Game.Node(s, "FriendsList").Contains("\"" + FacebookStandIn.UserName + "\""));
                    Assert.True(FB.IsLoggedIn);
                    // One more second, so the connect throbber has gone before the checks below.
                    session.Run("seconds 1");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("ButtonConnect (", Game.Node(screen, "FriendsList"));
                    Assert.DoesNotContain("FacebookConnectThrobber (", screen);

                    // The settings: log out, and the connect button is back.
                    session.Run("click ButtonClose");
                    Game.Until(session, "SettingsButton");
                    session.Run("seconds 2");
                    session.Run("click ButtonSettings");
                    screen = Game.Until(session, "SettingsScreen", 5);
                    Assert.Contains("ButtonLogOut (", screen);
                    Assert.DoesNotContain("ButtonConnect (", Game.Node(screen, "SettingsScreen"));
                    session.Run("click ButtonLogOut");
                    Game.Until(session, "FacebookLogOutPopup", 5);
                    // The log-out popup's quit button is the one that logs out: FB.IsLoggedIn is
                    // false after it.
                    session.Run("click ButtonQuit");
                    screen = Game.Until(session, "SettingsScreen", 5);
                    Assert.False(FB.IsLoggedIn);
                    Assert.DoesNotContain("ButtonLogOut (", screen);
                    Assert.Contains("ButtonConnect (", Game.Node(screen, "SettingsScreen"));

                    // A login the person cancels: the failure popup, then the settings again, still logged out.
                    FacebookStandIn.CancelNextLogin();
                    session.Run("click ButtonConnect");
                    screen = Game.Until(session, "FacebookConnectFailedScreen", 5);
                    // The failure screen replaces the settings rather than stacking on them.
                    Assert.DoesNotContain("SettingsScreen (", screen);
                    session.Run("click ButtonOk");
                    screen = Game.Until(session, "SettingsScreen", 5);
                    Assert.DoesNotContain("FacebookConnectFailedScreen (", screen);
                    Assert.False(FB.IsLoggedIn);
                    Assert.Contains("ButtonConnect (", Game.Node(screen, "SettingsScreen"));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void TheLevelPopupRanksThePlayerAmongFakeRivalsAndAConnectedPlayersBestScoreGoesToTheRanks()
        {
            var data = Game.NewFolder();
            try
            {
                PlayerWithLevelsWon(data, 2);
                using (var session = Session.Start(dataPath: data))
                {
                    var slots = Slots(OpenLevelStart(session, 1));
                    var board = PlayTests.Services(session).SettingsService.BoardProvider.GetBoard(1);
                    // No friends: the player (best first, with the crown) and three made-up rivals at the level's star points.
                    Assert.Equal(4, slots.Length);
                    // 1,000 is the 1000 points won in PlayerWithLevelsWon, formatted with N0 in
                    // the invariant culture.
                    Assert.Equal(new[] { "1.", "You", "1,000" }, slots[0].Take(3));
                    Assert.Contains("Crown", slots[0]);
                    // The rivals' scores from the top: starPointsY, three quarters of it cut to an
                    // int, then starPointsX. With starPointsY 3001 the second is 2250 (2250.75
                    // cut).
                    Assert.Equal(new[] { board.starPointsY, (int)(board.starPointsY * 0.75f), board.starPointsX }.Select(p => p.ToString("N0", System.Globalization.CultureInfo.InvariantCulture)),
                        slots.Skip(1).Select(slot => slot[2]));
                    Assert.All(slots.Skip(1), slot => Assert.StartsWith("Placeholder name", slot[1]));
                    Assert.All(slots.Skip(1), slot => Assert.DoesNotContain("Crown", slot));

                    // The same rivals when the popup opens again.
                    session.Run("click ButtonClose");
                    session.Run("seconds 2");
                    // Each slot is joined into one string, so the two openings are compared slot
                    // by slot, by value.
                    Assert.Equal(slots.Select(slot => string.Join("|", slot)), Slots(OpenLevelStart(session, 1)).Select(slot => string.Join("|", slot)));

                    session.Run("click ButtonConnect");
                    var screen = Until(session, s => Game.Node(s, "FriendsList").Contains("\"" + FacebookStandIn.UserName + "\""));
                    // The connected player's best score is put to the ranks, and his friends' scores (none) are read from them.
                    Until(session, s => RankOf(session, 1, FacebookStandIn.UserId) == 1000);
                    // The put goes to a path that holds the user's id.
                    Assert.Contains(session.Server.Requests, r => r.StartsWith("POST /api/ranks/" + FacebookStandIn.UserId + "/"));
                    // The trailing space matches the read request, whose path ends at "ranks/".
                    Assert.Contains(session.Server.Requests, r => r.StartsWith("POST /api/ranks/ "));
                    slots = Slots(session.Run("screen"));
                    // No friend came back, so the slot count is unchanged.
                    Assert.Equal(4, slots.Length);
                    Assert.Equal(new[] { "1.", FacebookStandIn.UserName, "1,000" }, slots[0].Take(3));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void AConnectedPlayersProgressGoesToHisDatasetAndHeIsStillConnectedWithItAfterARestart()
        {
            var data = Game.NewFolder();
            try
            {
                PlayerWithLevelsWon(data, 3);
                string synced;
                using (var session = Session.Start(dataPath: data))
                {
                    OpenLevelStart(session, 2);
                    session.Run("click ButtonConnect");
                    Until(session, s => Game.Node(s, "FriendsList").Contains("\"" + FacebookStandIn.UserName + "\""));
                    // The record's value is the scores list joined with commas, the same as
                    // playerProgress.scores.
                    synced = Record(data, "scores");
                    Assert.Equal(string.Join(",", PlayTests.Services(session).GameStateService.GameState.playerProgress.scores), synced);
                    // Levels 1 and 2 were won with 1000 each.
                    Assert.StartsWith("1000,1000,", synced);
                    // The dataset is tied to the Facebook user through its "id" record.
                    Assert.Equal(FacebookStandIn.UserId, Record(data, "id"));
                }
                using (var session = Session.Start(dataPath: data))
                {
                    // Still connected: the boot synchronizes, the map keeps the progress, the popup shows his name.
                    var screen = Until(session, s => s.Contains("Level_3 (") && Game.Node(s, "Level_3").Contains("Open ("));
                    Assert.True(FB.IsLoggedIn);
                    Assert.False(PlayTests.IsOpen(screen, "Level_4"));
                    // Level is the one to play next: with levels 1 and 2 won it is 3.
                    Assert.Equal(3, PlayTests.Services(session).GameStateService.Level);
                    var slots = Slots(OpenLevelStart(session, 2));
                    Assert.Equal(new[] { "1.", FacebookStandIn.UserName, "1,000" }, slots[0].Take(3));
                    Assert.DoesNotContain("ButtonConnect (", Game.Node(session.Run("screen"), "FriendsList"));
                    // Starting again synchronizes the dataset without changing its scores.
                    Assert.Equal(synced, Record(data, "scores"));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        // Device B (its own data folder, the same cloud) connects with A's Facebook user: the cloud's progress and
        // B's, changed on both sides, are conflicts the game resolves (the longer scores win); the cloud keeps A's.
        [Fact]
        public void ASecondDeviceConnectedWithTheSameFacebookUserGetsTheFirstDevicesProgressAndTheCloudKeepsIt()
        {
            var a = Game.NewFolder();
            var b = Game.NewFolder();
            try
            {
                PlayerWithLevelsWon(a, 3);
                using (var session = Session.Start(dataPath: a))
                {
                    OpenLevelStart(session, 1);
                    session.Run("click ButtonConnect");
                    Until(session, s => Game.Node(s, "FriendsList").Contains("\"" + FacebookStandIn.UserName + "\""));
                }
                var cloud = Record(AwsStandIn.DataPath, "scores", "cognito");
                Assert.StartsWith("1000,1000,", cloud);
                // B wins only level 1, so its scores are shorter than the cloud's.
                PlayerWithLevelsWon(b, 2);
                using (var session = Session.Start(dataPath: b))
                {
                    // Before connecting, B's map has level 3 closed.
                    Assert.False(PlayTests.IsOpen(OpenLevelStart(session, 1), "Level_3"));
                    session.Run("click ButtonConnect");
                    // The game state takes the cloud's progress while the map is still open; only
                    // a new start shows it on the map.
                    Until(session, s => PlayTests.Services(session).GameStateService.Level == 3);
                }
                using (var session = Session.Start(dataPath: b))
                {
                    // The map shows the progress got from the cloud once it opens again.
                    Until(session, s => s.Contains("Level_3 (") && PlayTests.IsOpen(s, "Level_3"));
                    Assert.Equal(cloud, Record(b, "scores"));
                }
                // After both devices ran, the cloud still holds A's scores.
                Assert.Equal(cloud, Record(AwsStandIn.DataPath, "scores", "cognito"));
            }
            finally
            {
                Game.DeleteFolder(a);
                Game.DeleteFolder(b);
            }
        }

        // The shared link, then a device's first start from it, an install referred by the sharer: his next start
        // has the credit, the invite icon gives the invited friends' reward once.
        [Fact]
        public void WithoutReferralCreditsTheInviteIconSharesTheBranchLinkAndAnInstallFromItGivesTheSharerTheRewardOnce()
        {
            var data = Game.NewFolder();
            var referred = Game.NewFolder();
            try
            {
                PlayerWithLevelsWon(data, 2);
                using (var session = Session.Start(dataPath: data))
                {
                    // At the start the game opens its Branch session and loads the referral credits: none here.
                    Assert.Contains("[Branch stand-in] initSession", session.StartOutput);
                    Assert.Contains("[Branch stand-in] loadRewards", session.StartOutput);
                    Game.Until(session, "MapView");
                    session.Run("seconds 2");
                    var screen = session.Run("screen");
                    var icon = Game.Node(screen, "IconFreeCoins");
                    // Without credits the icon shows no indicator.
                    Assert.DoesNotContain("Indicator (", icon);

                    session.Run("click IconFreeCoins/IconFreeCoins/Button");
                    screen = Game.Until(session, "FacebookInvite3", 5);
                    // With no one invited yet, the invite popup has no invited-friends part.
                    Assert.DoesNotContain("InvitedFriends", screen);
                    var branch = PlayTests.Services(session).SettingsService.GetBranchObject();
                    var shared = session.Run("click ButtonGreen");
                    // The share logs the Branch object's id and prefix text, then the link as
                    // "(link ...)".
                    Assert.Contains("[Branch stand-in] shareLink " + branch.id + ": " + branch.prefixText, shared);
                    session.Run("click ButtonClose");
                    session.Run("seconds 2");
                    Assert.DoesNotContain("FacebookInvite3 (", session.Run("screen"));
                    // The link reaches the next start through a process-wide environment variable:
                    // the session started from the other folder then counts as an install referred
                    // by the sharer.
                    Environment.SetEnvironmentVariable("WELNEVAN_BRANCH_LINK", System.Text.RegularExpressions.Regex.Match(shared, @"\(link (\w+)\)").Groups[1].Value);
                }
                using (var session = Session.Start(dataPath: referred))
                {
                    Assert.Contains("[Branch stand-in] install referred by", session.StartOutput);
                }
                // Cleared before the sharer starts again, so his own start is not taken for a
                // referred install.
                Environment.SetEnvironmentVariable("WELNEVAN_BRANCH_LINK", null);
                int coins;
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "MapView");
                    session.Run("seconds 2");
                    // The counter shows one credit, from the single referred install.
                    Assert.Equal("1", PlayTests.TextOf(Game.Node(session.Run("screen"), "IconFreeCoins"), "Counter"));
                    coins = PlayTests.Services(session).GameStateService.GameState.stats.coins;
                    session.Run("click IconFreeCoins/IconFreeCoins/Button");
                    Game.Until(session, "FacebookInvite2", 5);
                    // Redeeming spends the one credit.
                    Assert.Contains("[Branch stand-in] redeemRewards 1", session.Run("click ButtonGreen"));
                    Game.Until(session, "EventYourReward", 5);
                    // The reward is rewardPerInvite coins for the credit, from the settings'
                    // Branch object.
                    Assert.Equal(coins + PlayTests.Services(session).SettingsService.GetBranchObject().rewardPerInvite, PlayTests.Services(session).GameStateService.GameState.stats.coins);
                    // Spent: the icon opens the invite popup again.
                    session.Run("click ButtonOk");
                    session.Run("seconds 2");
                    Assert.DoesNotContain("Indicator (", Game.Node(session.Run("screen"), "IconFreeCoins"));
                    session.Run("click IconFreeCoins/IconFreeCoins/Button");
                    // With no credit left, the icon opens the invite popup, not the reward one.
                    Assert.DoesNotContain("FacebookInvite2 (", Game.Until(session, "FacebookInvite3", 5));
                    coins = PlayTests.Services(session).GameStateService.GameState.stats.coins;
                    // The game quits as a player closes it; the next start reads the coins from
                    // the data folder.
                    session.Run("quit");
                }
                // The coins of the credit are kept when the game is closed.
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "MapView");
                    session.Run("seconds 2");
                    Assert.Equal(coins.ToString(), PlayTests.TextOf(Game.Node(session.Run("screen"), "CoinTop"), "Counter"));
                }
            }
            finally
            {
                // Cleared here too, in case an assertion failed while the variable was set, so
                // later sessions in the process see no referral.
                Environment.SetEnvironmentVariable("WELNEVAN_BRANCH_LINK", null);
                Game.DeleteFolder(data);
                Game.DeleteFolder(referred);
            }
        }

        // The slots of the level popup's ranking: place, name, score and the names of the slot's other children.
        private static string[][] Slots(string screen)
        {
            // The node's text has one child per line, each indented by its depth.
            var list = Game.Node(screen, "FriendsList").Split('\n');
            var slots = new System.Collections.Generic.List<string[]>();
            for (var i = 0; i < list.Length; i++)
            {
                if (!list[i].TrimStart().StartsWith("FriendListSlot (", StringComparison.Ordinal))
                {
                    continue;
                }
                // The slot's depth is its count of leading whitespace.
                var depth = list[i].Length - list[i].TrimStart().Length;
                var parts = new System.Collections.Generic.List<string>();
                // The slot's children are the lines after it that are indented deeper; the first
                // line back at its depth or less ends them.
                for (var j = i + 1; j < list.Length && list[j].Length - list[j].TrimStart().Length > depth; j++)
                {
                    var line = list[j].Trim();
                    // A quoted line gives the text between its first and last quote (place, name,
                    // score). Any other line gives the node name before " (", which the line must
                    // hold or Substring throws.
                    parts.Add(line.Contains("\"") ? line.Substring(line.IndexOf('"') + 1, line.LastIndexOf('"') - line.IndexOf('"') - 1) : line.Substring(0, line.IndexOf(" (", StringComparison.Ordinal)));
                }
                slots.Add(parts.ToArray());
            }
            return slots.ToArray();
        }

        // The player's score of the level that the ranks of the REST API stand-in hold, or -1.
        private static int RankOf(Session session, int level, string playerId)
        {
            using (var client = new System.Net.Http.HttpClient())
            {
                var body = new System.Net.Http.StringContent("{\"level\":" + level + ",\"ids\":\"" + playerId + "\"}");
                // Waits for the answer synchronously.
                var answer = client.PostAsync(session.Server.Url + "api/ranks/", body).Result.Content.ReadAsStringAsync().Result;
                var ranks = Newtonsoft.Json.Linq.JArray.Parse(answer);
                // An empty array means the player has no rank for that level.
                return ranks.Count == 0 ? -1 : (int)ranks[0]["Score"];
            }
        }

        // A record of the player's GameState dataset, as the AWS stand-in keeps it in the data folder (or the cloud's).
        private static string Record(string data, string key, string folder = "aws")
        {
            // Exactly one GameState.json must be under the folder, or Single throws: one dataset
            // per data folder.
            var file = Directory.GetFiles(Path.Combine(data, folder), "GameState.json", SearchOption.AllDirectories).Single();
            var records = Newtonsoft.Json.Linq.JArray.Parse(File.ReadAllText(file));
            // Single also throws when the key is missing or repeated.
            return (string)records.Single(r => (string)r["Key"] == key)["Value"];
        }

        // As PlayTests.WinLevelsBefore (the game's LevelService wins the levels before this one, the consent is accepted),
        // then the run goes on a little in real time too: the best scores wait in SQLite, written in the background, to be
        // sent to the ranks once the player connects.
        private static void PlayerWithLevelsWon(string data, int level)
        {
            using (var session = Session.Start(dataPath: data))
            {
                Game.Until(session, "RodoScreen");
                var services = PlayTests.Services(session);
                for (var won = 1; won < level; won++)
                {
                    // Levels 1 to level - 1 are won with 1000 points each; level 2 wins only level
                    // 1.
                    services.LevelService.LevelWon(won, 1000, 1f);
                }
                // Saved before the consent is accepted, so the wins are on disk for the next
                // start.
                services.GameStateService.Save();
                session.Run("click ButtonOk");
                // Ten rounds of six frames and 50 ms give about half a second of real time for the
                // background write.
                for (var i = 0; i < 10; i++)
                {
                    session.Run("frames 6");
                    Thread.Sleep(50);
                }
            }
        }

        // From the map: the level's node opens its start popup; returns the screen once it shows.
        private static string OpenLevelStart(Session session, int level)
        {
            Game.Until(session, "Level_" + level);
            // Two seconds pass before the node's position is read, so the tap lands where the node
            // then is.
            session.Run("seconds 2");
            // The first position found for the node's name.
            PlayTests.Tap(session, PlayTests.Positions(session.Run("screen"), "Level_" + level)[0]);
            Game.Until(session, "LevelStart", 10);
            session.Run("seconds 1");
            return session.Run("screen");
        }

        // Runs a second at a time until the screen meets the condition. The Cognito sync runs on the thread pool in
        // real time, while frames run faster than that here: each second of game time also lets 50 ms of real time pass.
        internal static string Until(Session session, Func<string, bool> condition, int seconds = 30)
        {
            // seconds counts game seconds; the default of 30 sleeps 1.5 s of real time in all.
            for (var i = 0; i < seconds; i++)
            {
                session.Run("seconds 1");
                Thread.Sleep(50);
                var screen = session.Run("screen");
                if (condition(screen))
                {
                    return screen;
                }
            }
            // The last screen goes into the failure message.
            throw new Exception("not within " + seconds + " s:\n" + session.Run("screen"));
        }
    }
}
