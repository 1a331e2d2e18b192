using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Facebook.Unity;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // Lives (spent on lost levels, the no-lives popup, its timer, a refill for coins), asking Facebook friends for lives
    // (none, or another player of this machine), and the fuel of the mini episode.
    public class LivesTests
    {
        /// <summary>
        /// The board's arrow shows once a level's board takes taps; the tests wait for it after
        /// each start or retry.
        /// </summary>
        private const string Arrow = "arrow/Arrow.prefab";

        [Fact]
        public void LosingLevelsSpendsTheLivesThenTheNoLivesPopupCountsDownInGameTimeAndCoinsRefillThem()
        {
            using (var session = Session.Start())
            {
                PlayTests.StartLevelOne(session);
                var stats = PlayTests.Services(session).GameStateService.GameState.stats;
                // Starting level one has already taken one of the five lives; a new player has 500
                // coins.
                Assert.Equal(4, stats.lifes);
                Assert.Equal(500, stats.coins);

                // Each quit is a lost level; each retry starts the level again for a life.
                for (var lives = 3; lives >= 0; lives--)
                {
                    QuitLevel(session);
                    session.Run("click ButtonRetry");
                    Game.Until(session, Arrow);
                    session.Run("seconds 5");
                    Assert.Equal(lives, stats.lifes);
                }

                // No life left: the retry shows the no-lives popup instead of the board.
                QuitLevel(session);
                session.Run("click ButtonRetry");
                var screen = Game.Until(session, "NoLivesScreen");
                Assert.Equal("No lives left", PlayTests.TextOf(screen, "Level"));
                // The popup's slots show no life, and the refill costs 90 coins.
                Assert.Equal("0", PlayTests.TextOf(Game.Node(screen, "SlotsBG"), "Counter"));
                Assert.Equal("90", PlayTests.TextOf(Game.Node(screen, "ButtonBuy"), "Counter"));

                // The next life's timer counts down with the game's frames.
                var before = Timer(PlayTests.TextOf(session.Run("screen"), "TimerCounter"));
                // The refill takes 1800000 ms (30 min); some of it has passed by now, hence 28 to
                // 30 minutes.
                Assert.InRange(before, TimeSpan.FromMinutes(28), TimeSpan.FromMinutes(30));
                session.Run("seconds 20");
                var after = Timer(PlayTests.TextOf(session.Run("screen"), "TimerCounter"));
                // (the timer is shown anew each second)
                Assert.InRange((before - after).TotalSeconds, 19, 21);

                // Refill for coins: the lives are full, the coins paid, and the level starts for a life.
                session.Run("click ButtonBuy");
                screen = Game.Until(session, "ConfirmScreen");
                Assert.Equal("Lives refilled", PlayTests.TextOf(screen, "Title"));
                Assert.Equal(5, stats.lifes);
                // 500 - 90 = 410 coins; the lives are back at the full 5.
                Assert.Equal(410, stats.coins);
                session.Run("click ConfirmScreen/MainWindow/ButtonsOkAnim/ButtonOk");
                screen = Game.Until(session, Arrow);
                session.Run("seconds 5");
                screen = session.Run("screen");
                Assert.DoesNotContain("NoLivesScreen (", screen);
                Assert.Equal("1", PlayTests.TextOf(screen, "MovesLeftText_Child"));
                // The restarted level took one of the five.
                Assert.Equal(4, stats.lifes);
            }
        }

        [Fact]
        public void TheRefillTimerGivesALifeBackAfterItsGameTimeAndTheNoLivesPopupMakesWayForTheRetry()
        {
            // A refill every minute instead of every half hour.
            using (var content = new Content(text => Replace(text, "\"refillDuration\": 1800000", "\"refillDuration\": 60000")))
            using (var session = Session.Start(contentPath: content.Path))
            {
                var stats = SpendTheLives(session);
                QuitLevel(session);
                session.Run("click ButtonRetry");
                var screen = Game.Until(session, "NoLivesScreen");
                var left = Timer(PlayTests.TextOf(screen, "TimerCounter"));
                Assert.InRange(left, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(60));

                // Not yet: a second before the timer's end there is still no life.
                session.Run(string.Format(CultureInfo.InvariantCulture, "seconds {0}", left.TotalSeconds - 2));
                Assert.Equal(0, stats.lifes);
                Assert.Contains("NoLivesScreen (", session.Run("screen"));

                // The life comes back: the popup closes by itself and the lost level's popup offers the retry again.
                screen = Game.Until(session, "FinishLevelFailedScreen", 5);
                Assert.DoesNotContain("NoLivesScreen (", screen);
                Assert.Equal(1, stats.lifes);
                session.Run("click ButtonRetry");
                Game.Until(session, Arrow);
                // The retry spends the life that came back.
                Assert.Equal(0, stats.lifes);
            }
        }

        // Lives over a restart: lives spent, two refills' time passed, the game closed; its next start (the player's own
        // process, on the same data) has the two lives refilled by then, and the next one's timer less than a refill.
        [Fact]
        public void TheLivesRefilledBeforeTheGameWasClosedAreThereAtItsNextStart()
        {
            using (var data = new Folder())
            {
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var stats = SpendTheLives(session);
                    // 3700 s holds two refills of 1800 s (3600 s); the third would need 5400 s, so
                    // 2 lives.
                    session.Run("seconds 3700");
                    Assert.Equal(2, stats.lifes);
                    session.Run("quit");
                }
                // The level the new player starts in spends one of them; its quit goes to the map.
                var heart = Game.Node(Game.Player("--data " + data.Path, "seconds 10\nclick ButtonSettings\nseconds 2\nclick ButtonExit\n" +
                    "seconds 2\nclick ButtonQuit\nseconds 3\nclick ButtonClose\nseconds 5\nscreen\nquit\n"), "Heart");
                // One of the two went on the level at the start; 25 to 29 minutes are left on the
                // next refill.
                Assert.Equal("1", PlayTests.TextOf(heart, "Counter"));
                Assert.InRange(Timer(PlayTests.TextOf(heart, "Time")), TimeSpan.FromMinutes(25), TimeSpan.FromMinutes(29));
            }
        }

        [Fact]
        public void AskingForLivesConnectsTheFacebookTestUserWhoHasNoFriendsSoNoRequestIsSent()
        {
            using (var session = Session.Start())
            {
                PlayTests.StartLevelOne(session);
                QuitLevel(session);
                session.Run("click ButtonClose");
                var screen = Game.Until(session, "Heart");
                Assert.Equal("4", PlayTests.TextOf(Game.Node(screen, "Heart"), "Counter"));

                // The heart's "+": the ask popup, with Facebook's connect button while the player is not connected.
                session.Run("click Heart/ButtonAdd");
                screen = Game.Until(session, "AskLivesScreen", 5);
                Assert.Contains("ButtonConnect (", Game.Node(screen, "AskLivesScreen"));
                Assert.DoesNotContain("ButtonSend (", Game.Node(screen, "AskLivesScreen"));

                session.Run("click AskLivesScreen/MainWindow/ButtonsConnectAnim/ButtonConnect");
                session.Run("seconds 2");
                var services = PlayTests.Services(session);
                Assert.True(services.FacebookService.IsLoggedIn);
                screen = session.Run("screen");
                Assert.DoesNotContain("ButtonConnect (", Game.Node(screen, "AskLivesScreen"));
                Assert.Contains("ButtonSend (", Game.Node(screen, "AskLivesScreen"));

                // The friends to ask: none, so the popup's send closes it without a request.
                session.Run("click AskLivesScreen/MainWindow/ButtonsSendAnim/ButtonSend");
                screen = Game.Until(session, "RequestAskScreen", 5);
                Assert.DoesNotContain("AskLivesScreen (", screen);
                Assert.Equal(new string[0], ChildrenOf(Game.Node(screen, "Container")));
                // The Facebook test user has no friends to ask, so the container has no slots.
                Assert.Empty(services.FriendService.GetRequestableFriends());

                session.Run("click RequestAskScreen/MainWindow/ButtonsSendAnim/ButtonSend");
                session.Run("seconds 3");
                screen = session.Run("screen");
                Assert.DoesNotContain("RequestAskScreen (", screen);
                Assert.Contains("MapView (", screen);
                Assert.Empty(services.RequestService.SentRequestsModel.IdToExpireTime);
                // Asking for lives costs no life: still the 4 left after the first start.
                Assert.Equal(4, services.GameStateService.GameState.stats.lifes);
            }
        }

        // Two players on one machine (their own data folders, the same service data), each connected with Facebook,
        // are friends. A asks B for a life; B's message icon counts the ask, B's inbox shows it and B sends a life; A's
        // inbox shows the life, and accepting it gives A one life more.
        [Fact]
        public void TwoFacebookFriendsAskForALifeAndSendOneThroughTheirInboxesAndTheAcceptedLifeIsAdded()
        {
            // Only paths; the sessions make the folders, and the finally removes them.
            var a = Game.NewFolder();
            var b = Game.NewFolder();
            try
            {
                // B connects from the map's message icon: nobody else plays yet, so no messages.
                using (var session = Player(b, "200000000000002", "Ben Stone", true))
                {
                    session.Run("click MessageIcon/Button");
                    Game.Until(session, "MessageCenterScreen", 5);
                    session.Run("click MessageCenterScreen/MainWindow/Empty/ButtonConnectAnim/ButtonConnect");
                    Connected(session, "200000000000002");
                    Assert.Equal(new string[0], ChildrenOf(Game.Node(session.Run("screen"), "Container")));
                }

                // A connects from the heart's "+": B is the friend to ask, and the ask goes to him.
                using (var session = Player(a, "200000000000001", "Ada Park", true))
                {
                    session.Run("click Heart/ButtonAdd");
                    Game.Until(session, "AskLivesScreen", 5);
                    session.Run("click AskLivesScreen/MainWindow/ButtonsConnectAnim/ButtonConnect");
                    Connected(session, "200000000000001");
                    session.Run("click AskLivesScreen/MainWindow/ButtonsSendAnim/ButtonSend");
                    var slots = Game.Node(Game.Until(session, "RequestAskScreen", 5), "Container");
                    Assert.Single(ChildrenOf(slots));
                    // Names show quoted on the screen.
                    Assert.Contains("\"Ben Stone\"", slots);
                    session.Run("click RequestAskScreen/MainWindow/ButtonsSendAnim/ButtonSend");
                    session.Run("seconds 3");
                    Assert.DoesNotContain("RequestAskScreen (", session.Run("screen"));
                }

                // B's next start: the icon counts A's ask, the inbox shows it, and B sends a life.
                using (var session = Player(b, "200000000000002", "Ben Stone", false))
                {
                    AnswerTheMessage(session, "Ada Park");
                    // Sending the life takes A's ask off B's requests.
                    Assert.Empty(PlayTests.Services(session).RequestService.Requests);
                }

                // A's next start: the life from B, accepted: one life more.
                using (var session = Player(a, "200000000000001", "Ada Park", false))
                {
                    // Read before accepting, so the check is one more than this start's count.
                    var lives = int.Parse(PlayTests.TextOf(Game.Node(session.Run("screen"), "Heart"), "Counter"));
                    AnswerTheMessage(session, "Ben Stone");
                    Assert.Equal((lives + 1).ToString(), PlayTests.TextOf(Game.Node(session.Run("screen"), "Heart"), "Counter"));
                }
            }
            finally
            {
                FacebookStandIn.UserId = null;
                FacebookStandIn.UserName = null;
                Game.DeleteFolder(a);
                Game.DeleteFolder(b);
            }
        }

        [Fact]
        public void LosingMiniEpisodeLevelsBurnsTheFuelThenTheNoFuelPopupShowsTheTanksTimer()
        {
            var data = Game.NewFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 2);
                using (var session = Session.Start(dataPath: data))
                {
                    var stats = StartMiniEpisode(session);
                    // Starting the mini episode took one of the five fuels and no life.
                    Assert.Equal(4, stats.fuels);
                    Assert.Equal(5, stats.lifes);
                    for (var fuels = 3; fuels >= 0; fuels--)
                    {
                        // The lost level's popup shows the fuel gauge: the fuel left to retry.
                        Assert.Equal((fuels + 1).ToString(), Gauge(LoseMiniEpisodeLevel(session)));
                        session.Run("click ButtonRetry");
                        Game.Until(session, Arrow);
                        session.Run("seconds 5");
                        Assert.Equal(fuels, stats.fuels);
                    }

                    // An empty tank: the retry shows the no-fuel popup (the settings' gatekeeper offers no refill for coins).
                    LoseMiniEpisodeLevel(session);
                    session.Run("click ButtonRetry");
                    var screen = Game.Until(session, "NoFuelScreen");
                    Assert.Equal("Out of fuel", PlayTests.TextOf(screen, "Level"));
                    Assert.Equal("0", PlayTests.TextOf(screen, "TextMeshPro Text"));
                    Assert.DoesNotContain("BuyFuelScreen (", screen);
                    var timer = PlayTests.TextOf(session.Run("screen"), "Timer");
                    // The tank's next fuel is 20 to 30 minutes off, as "29m 05s".
                    Assert.Matches(new Regex("^(2[0-9]|30)m [0-9]{2}s$"), timer);
                    // Lives are not what a mini episode spends.
                    Assert.Equal(5, stats.lifes);

                    // Ok: back to the lost level's popup, still without fuel.
                    session.Run("click NoFuelScreen/MainWindow/ButtonOkAnim/ButtonOk");
                    screen = Game.Until(session, "FinishLevelFailedScreenMiniEpisode", 5);
                    Assert.DoesNotContain("NoFuelScreen (", screen);
                    Assert.Equal(0, stats.fuels);
                    Assert.Equal("0", Gauge(screen));

                    // The tank refills a fuel every half hour: the gauge counts it.
                    session.Run("seconds 1800");
                    Assert.Equal("1", Gauge(session.Run("screen")));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void WithTheGatekeepersFuelRefillTheEmptyTankIsRefilledForCoinsAndTheLevelStarts()
        {
            using (var content = new Content(text => Replace(text, "\"fuelRefillEnabled\": false", "\"fuelRefillEnabled\": true")))
            {
                var data = Game.NewFolder();
                try
                {
                    // The win uses the same changed content, so the fuel refill is on from the
                    // first start.
                    WinLevelOne(data, content.Path);
                    using (var session = Session.Start(dataPath: data, contentPath: content.Path))
                    {
                        var stats = StartMiniEpisode(session);
                        for (var i = 0; i < 4; i++)
                        {
                            LoseMiniEpisodeLevel(session);
                            session.Run("click ButtonRetry");
                            Game.Until(session, Arrow);
                            session.Run("seconds 5");
                        }
                        Assert.Equal(0, stats.fuels);
                        LoseMiniEpisodeLevel(session);
                        session.Run("click ButtonRetry");
                        var screen = Game.Until(session, "BuyFuelScreen");
                        Assert.Equal("90", PlayTests.TextOf(screen, "Cost"));
                        // 90 coins for five fuels, the same price as the lives' refill.
                        Assert.Equal("+5", PlayTests.TextOf(screen, "CountEnergy"));

                        session.Run("click BuyFuelScreen/MainWindow/ButtonOkAnim/ButtonOk");
                        screen = Game.Until(session, "ConfirmScreen");
                        Assert.Equal("Fuel refilled", PlayTests.TextOf(screen, "Title"));
                        Assert.Equal(5, stats.fuels);
                        // 500 - 90 = 410.
                        Assert.Equal(410, stats.coins);

                        session.Run("click ConfirmScreen/MainWindow/ButtonsOkAnim/ButtonOk");
                        Game.Until(session, Arrow);
                        session.Run("seconds 5");
                        screen = session.Run("screen");
                        Assert.DoesNotContain("BuyFuelScreen (", screen);
                        Assert.Equal("6", PlayTests.TextOf(screen, "MovesLeftText_Child"));
                        // The restarted level has its six moves and took one of the five fuels.
                        Assert.Equal(4, stats.fuels);
                    }
                }
                finally
                {
                    Game.DeleteFolder(data);
                }
            }
        }

        // ---- helpers ----

        // The settings ring's exit, then the quit popup's quit: the level is lost and its lose popup shows.
        // A new player's level 1, lost and retried until no life is left (the last retry's board shows); its stats.
        private static Model.Player.GamerStats SpendTheLives(Session session)
        {
            PlayTests.StartLevelOne(session);
            var stats = PlayTests.Services(session).GameStateService.GameState.stats;
            // Each pass is a lost level and a retry that costs a life; it ends on the board with 0
            // lives.
            while (stats.lifes > 0)
            {
                QuitLevel(session);
                session.Run("click ButtonRetry");
                Game.Until(session, Arrow);
                session.Run("seconds 5");
            }
            return stats;
        }

        private static void QuitLevel(Session session)
        {
            session.Run("click ButtonSettings");
            Game.Until(session, "SettingsRing");
            session.Run("click ButtonExit");
            Game.Until(session, "QuitLevelPopup");
            session.Run("click ButtonQuit");
            Game.Until(session, "FinishLevelFailedScreen");
        }

        // A start of the player of that data folder, the Facebook test user of that id and name, on the map: level 1 shows
        // while it is not won (after the consent at the first start), quit.
        private static Session Player(string data, string id, string name, bool first)
        {
            // Set before the start, so the session connects as this user.
            FacebookStandIn.UserId = id;
            FacebookStandIn.UserName = name;
            var session = Session.Start(dataPath: data);
            try
            {
                // Only the first start has the consent and level one before the map; later starts
                // show level one's board while it is not won.
                if (first)
                {
                    PlayTests.StartLevelOne(session);
                }
                else
                {
                    Game.Until(session, Arrow);
                    session.Run("seconds 5");
                }
                QuitLevel(session);
                session.Run("click ButtonClose");
                Game.Until(session, "Heart");
                session.Run("seconds 2");
                return session;
            }
            catch
            {
                // On a failure the session is ended here; on success the caller owns it and ends
                // it.
                session.Dispose();
                throw;
            }
        }

        // Once connected, the game puts the player's level to its server (where his friends' levels are looked up).
        private static void Connected(Session session, string id)
        {
            // The trailing "/ " ends the path, so the request must be for exactly this id.
            SocialTests.Until(session, s => session.Server.Requests.Any(r => r.StartsWith("POST /api/levels/" + id + "/ ", StringComparison.Ordinal)));
            session.Run("seconds 2");
        }

        // The map's message icon counts one message; the inbox shows it from that player, and the slot's button (send a life
        // for an ask, accept a life) answers it, which takes it off.
        private static void AnswerTheMessage(Session session, string from)
        {
            // Exactly one message waits.
            Assert.Equal("1", PlayTests.TextOf(Game.Node(session.Run("screen"), "MessageIcon"), "Counter"));
            session.Run("click MessageIcon/Button");
            var slot = Game.Node(Game.Until(session, "MessageCenterScreen", 5), "MessageCenterSlot");
            Assert.Contains(from, PlayTests.TextOf(slot, "Description"));
            session.Run("click MessageCenterSlot/ButtonAccept");
            session.Run("seconds 2");
            Assert.DoesNotContain("MessageCenterSlot (", session.Run("screen"));
        }

        // "mm:ss" (or "h:mm:ss") as a time span.
        private static TimeSpan Timer(string text)
        {
            Assert.Matches(new Regex("^[0-9]+(:[0-9]{2})+$"), text);
            var parts = text.Split(':').Select(p => int.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            // Each part shifts the total by 60: "1:02:03" is (1 * 60 + 2) * 60 + 3 = 3723 s,
            // "29:59" is 1799 s.
            var seconds = parts.Aggregate(0, (total, p) => total * 60 + p);
            return TimeSpan.FromSeconds(seconds);
        }

        // From the map: the mini episode's icon, its view's play, its level start's play; returns the player's stats
        // once the board (level 3's) takes taps.
        private static Model.Player.GamerStats StartMiniEpisode(Session session)
        {
            Game.Until(session, "IconMiniEpisode");
            session.Run("click IconMiniEpisode/Button");
            Game.Until(session, "MiniEpisodeView", 5);
            session.Run("click MiniEpisodeView/ButtonPlayAnim/ButtonPlay");
            var screen = Game.Until(session, "LevelStartMiniEpisode", 5);
            Assert.Equal("Level 1", PlayTests.TextOf(Game.Node(screen, "LevelStartMiniEpisode"), "Level"));
            // A full tank, shown by the HUD's fuel gauge.
            Assert.Equal("5", Gauge(screen));
            session.Run("click LevelStartMiniEpisode/MainWindow/ButtonPlayAnim/ButtonPlay");
            Game.Until(session, Arrow);
            session.Run("seconds 5");
            Assert.Equal("6", PlayTests.TextOf(session.Run("screen"), "MovesLeftText_Child"));
            return PlayTests.Services(session).GameStateService.GameState.stats;
        }

        // Level 3's six moves beside the blue sign's column, never three in a line; the continue offer declined. Returns
        // the lost level's popup.
        private static string LoseMiniEpisodeLevel(Session session)
        {
            var arrows = PlayTests.Columns(session.Run("screen"));
            foreach (var column in new[] { 0, 1, 3, 4, 0, 1 })
            {
                PlayTests.Tap(session, arrows[column]);
                session.Run("seconds 3");
            }
            Game.Until(session, "Pay2ContinueScr");
            // Close declines the continue offer.
            session.Run("click ButtonClose");
            return Game.Until(session, "FinishLevelFailedScreenMiniEpisode");
        }

        // The count on the HUD's fuel gauge.
        private static string Gauge(string screen)
        {
            return PlayTests.TextOf(Game.Node(screen, "FuelTop"), "Counter");
        }

        // A player who has won level 1 (the game's own LevelService keeps it) and accepted the consent, with the
        // settings of that content; the next start shows the map.
        private static void WinLevelOne(string data, string contentPath)
        {
            using (var session = Session.Start(dataPath: data, contentPath: contentPath))
            {
                Game.Until(session, "RodoScreen");
                var services = PlayTests.Services(session);
                // Saved at once, so the win is in the data folder before the session ends.
                services.LevelService.LevelWon(1, 1000, 1f);
                services.GameStateService.Save();
                // Accepts the consent; the next start skips it.
                session.Run("click ButtonOk");
                session.Run("seconds 2");
            }
        }

        private static string Replace(string text, string from, string to)
        {
            // Fails when the settings no longer hold the text, instead of a run with the old
            // value.
            Assert.Contains(from, text);
            return text.Replace(from, to);
        }

        // A copy of the game's content (what the server stand-in serves) with the settings changed; removed at the end.
        private sealed class Content : IDisposable
        {
            public Content(Func<string, string> change)
            {
                Path = Game.NewFolder();
                Game.CopyFolder(GameFolders.Find().ContentPath, Path);
                // Only this settings file is changed; the rest of the content is copied as is.
                var settings = System.IO.Path.Combine(Path, "settings", "settings_en_-1.json");
                File.WriteAllText(settings, change(File.ReadAllText(settings)));
            }

            public string Path { get; }

            public void Dispose()
            {
                Game.DeleteFolder(Path);
            }
        }

        // The names of an object's direct children in a node's lines.
        private static string[] ChildrenOf(string node)
        {
            var lines = node.Split('\n');
            var depth = lines[0].Length - lines[0].TrimStart().Length;
            // Direct children are indented exactly two more than the node; deeper lines are
            // grandchildren. The name is the text before " (".
            return lines.Skip(1).Where(l => l.Length - l.TrimStart().Length == depth + 2)
                .Select(l => l.Trim().Substring(0, l.Trim().IndexOf(" (", StringComparison.Ordinal))).ToArray();
        }
    }
}
