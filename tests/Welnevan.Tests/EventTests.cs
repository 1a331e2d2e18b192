using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Welnevan.Player;
using Xunit;
using static Welnevan.Tests.PlayTests;

namespace Welnevan.Tests
{
    // The timed events of the settings, which start twenty minutes after the settings come from the server and last a
    // day: the happening (a series of five event boards) and the star race (stars of map wins, qualification, a group
    // ranking kept by the server).
    public class EventTests
    {
        private const string Arrow = "arrow/Arrow.prefab";
        private const string HappeningIcon = "IconEventWindow/IconDailySpin/IconDailySpin/Button";
        private const string StarRaceIcon = "IconStarEvent/IconDailyDeal2";

        // A new player opens the happening from its icon and plays its five stages by taps (its boards teach no
        // booster): each win goes back to the happening one stage up, no life spent; the fifth gives its rewards.
        [Fact]
        public void TheHappeningsFiveStagesAreWonByTapsOneStageUpEachWithoutALifeToItsRewards()
        {
            using (var data = new Folder())
            {
                PlayerWhenTheEventsStart(data.Path, 2);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    CloseHappeningIntro(session);
                    var screen = OpenHappening(session);
                    // A new happening stands at its first position, and no stage icon has been
                    // earned yet.
                    Assert.Contains("Position0 (", screen);
                    Assert.DoesNotContain("Icon_Stage1 (", screen);
                    var state = PlayTests.Services(session).GameStateService.GameState;
                    // The coins are read before any stage, so the check at the end sees only the
                    // fifth stage's 200.
                    var coins = state.stats.coins;
                    // Boards 1, 3, 7, 11 and 14: a third car beside two, a blue line under its sign, two bins, four snowy tiles, grass.
                    var stages = new[] { "last", "2 2 2", "0 4 0 4", "0 1 2 3 3 3", "0 0 0 1 1 1" };
                    for (var stage = 0; stage < stages.Length; stage++)
                    {
                        screen = PlayHappeningStage(session);
                        Assert.Contains("BoardEventBgMain (", screen);
                        Assert.DoesNotContain("tutorial/HelperHand.prefab (", screen);
                        var arrows = Columns(screen);
                        foreach (var tap in stages[stage].Split(' '))
                        {
                            // "last" is the rightmost column's arrow, and the other entries are
                            // column indexes. The three-second wait lets each car finish moving
                            // before the next tap.
                            Tap(session, tap == "last" ? arrows.Last() : arrows[int.Parse(tap)]);
                            session.Run("seconds 3");
                        }
                        screen = Game.Until(session, "FinishLevelComplitedScreen", 90);
                        // The level title counts stages from 1, and the loop counts them from 0.
                        Assert.Equal("Event level " + (stage + 1) + " complete!", TextOf(screen, "Level"));
                        session.Run("click ButtonRetry");
                        screen = Game.Until(session, "HappeningView");
                        // Lives are still at the full five after every stage, so no win took one.
                        Assert.Equal(5, state.stats.lifes);
                        Assert.Equal("5", TextOf(screen, "Counter"));
                        // The fifth win has no next stage, so its position and icon are not
                        // checked.
                        if (stage < 4)
                        {
                            Assert.Contains("Position" + (stage + 1) + " (", screen);
                            Assert.Contains("Icon_Stage" + (stage + 1) + " (", screen);
                        }
                    }
                    // The fifth win gives the rewards: 200 coins and a clown.
                    session.Run("seconds 3");
                    var reward = Game.Node(session.Run("screen"), "EventYourReward");
                    // The expected text includes the screen dump's newline and indentation, so a
                    // change in its layout breaks this match.
                    Assert.Contains("IconBonus0 (0, 0) <IconCoin>\n        Description (0, 0) \"x200\"", reward);
                    Assert.Contains("IconBonus1 (0, 0) <IconClown>\n        Description (0, 0) \"x1\"", reward);
                    Assert.Equal(coins + 200, state.stats.coins);
                    session.Run("click EventYourReward/ButtonOkAnim/ButtonOk");
                    session.Run("seconds 2");
                    Assert.DoesNotContain("EventYourReward (", session.Run("screen"));
                    Assert.Equal(Welnevan.Model.HappeningState.Completed, state.happeningProgress.state);
                }
            }
        }

        /// <summary>
        /// Winning the first stage and then giving up on the second shows the event's lose popup,
        /// and the happening starts again from its first stage.
        /// </summary>
        [Fact]
        public void ALostEventBoardShowsTheEventsLosePopupAndSendsTheHappeningBackToItsFirstStage()
        {
            using (var data = new Folder())
            {
                PlayerWhenTheEventsStart(data.Path, 2);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    CloseHappeningIntro(session);
                    OpenHappening(session);
                    var screen = PlayHappeningStage(session);
                    Tap(session, Columns(screen).Last());
                    Game.Until(session, "FinishLevelComplitedScreen");
                    session.Run("click ButtonRetry");
                    Game.Until(session, "HappeningView");
                    var progress = PlayTests.Services(session).GameStateService.GameState.happeningProgress;
                    // The progress index is zero-based: after the first stage's win it points at
                    // the second stage.
                    Assert.Equal(1, progress.current);

                    // Stage 2 is the blue sign's board of six moves: six cars never three in a line, the continue refused.
                    screen = PlayHappeningStage(session);
                    Assert.Equal("6", TextOf(screen, "MovesLeftText_Child"));
                    var arrows = Columns(screen);
                    // Six taps for the six moves. Columns 0, 1, 3 and 4 are never three in one
                    // line, so the moves run out and the continue offer opens.
                    foreach (var column in new[] { 0, 1, 3, 4, 0, 1 })
                    {
                        Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    Game.Until(session, "Pay2ContinueScr");
                    // The first close only warns that the happening's stages would be lost; the second gives up.
                    session.Run("click ButtonClose");
                    session.Run("seconds 1");
                    screen = session.Run("screen");
                    Assert.Contains("Pay2ContinueScr (", screen);
                    Assert.Equal("Are you sure?", TextOf(screen, "Level"));
                    session.Run("click ButtonClose");
                    screen = Game.Until(session, "FinishLevelFailedScreenEvent");
                    Assert.Equal("Event level 2 failed", TextOf(screen, "Level"));

                    // Its button goes back to the happening, down at the first stage again; no life was spent.
                    session.Run("click ButtonRetry");
                    screen = Game.Until(session, "HappeningView");
                    session.Run("seconds 3");
                    // Back at index 0 and the Default state: the earlier win is lost along with
                    // the failed stage.
                    Assert.Equal(0, progress.current);
                    Assert.Equal(Welnevan.Model.HappeningState.Default, progress.state);
                    Assert.Equal(5, PlayTests.Services(session).GameStateService.GameState.stats.lifes);
                }
            }
        }

        /// <summary>
        /// Three stars from one map win meet the lowered qualification. The typed name then heads
        /// the server's group, both in this run and in the next one, up to the race's end.
        /// </summary>
        [Fact]
        public void StarsOfMapWinsQualifyForTheStarRaceThenTheNamedPlayerIsRankedInTheServersGroup()
        {
            using (var content = new Folder())
            using (var data = new Folder())
            {
                // The race of the settings, needing three stars to qualify (the game's own needs ten).
                Game.CopyFolder(GameFolders.Find().ContentPath, content.Path);
                var settings = Path.Combine(content.Path, "settings", "settings_en_-1.json");
                var text = File.ReadAllText(settings);
                // Each duration is in milliseconds: 86400000 is one day, 7200000 is two hours. $1
                // keeps the whitespace between the two keys, so the rest of the file is unchanged.
                var changed = Regex.Replace(text, "\"duration\": 86400000,(\\s*)\"starsToQualify\"\\s*:\\s*10", "\"duration\": 7200000,$1\"starsToQualify\": 3");
                // If the pattern stops matching, the text stays the same and the test would run
                // with the game's own ten stars and one day; this assert makes that fail here
                // instead.
                Assert.NotEqual(text, changed);
                File.WriteAllText(settings, changed);

                PlayerWhenTheEventsStart(data.Path, 3, content.Path);
                using (var session = Session.Start(dataPath: data.Path, contentPath: content.Path))
                {
                    CloseHappeningIntro(session);
                    // The race's icon on the map: no star of three yet; it shows the race's intro, whose button opens the next level.
                    var screen = Game.Until(session, "IconStarEvent");
                    session.Run("seconds 3");
                    // The icon counts stars against the lowered qualification of three.
                    Assert.Equal("0/3", TextOf(session.Run("screen"), "Place_Text"));
                    session.Run("click " + StarRaceIcon);
                    screen = Game.Until(session, "StarEventWindow");
                    Assert.Equal("0/3", TextOf(screen, "Description"));
                    Assert.Equal("Play", TextOf(Game.Node(screen, "ButtonsOkAnim"), "Text"));
                    session.Run("click StarEventWindow/MainWindow/ButtonsOkAnim/ButtonOk");
                    screen = Game.Until(session, "LevelStart");
                    Assert.Equal("Level 3", TextOf(screen, "Level"));
                    session.Run("click ButtonPlay");
                    screen = Game.Until(session, Arrow);
                    session.Run("seconds 5");
                    // Three blue cars up the middle column, then rush hour: three stars.
                    var arrows = Columns(session.Run("screen"));
                    // Column 2 is the middle column. Three cars in it make a line of three.
                    foreach (var column in new[] { 2, 2, 2 })
                    {
                        Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    Game.Until(session, "FinishLevelComplitedScreen");
                    session.Run("click ButtonRetry");

                    // Back on the map the stars fly to the icon: three of three qualify; the race's unlock and its reward.
                    var services = PlayTests.Services(session);
                    // The coins are read before the reward popup, so the 50 added by qualifying
                    // can be checked exactly.
                    var coins = services.GameStateService.GameState.stats.coins;
                    Game.Until(session, "MapUnlockStarRate");
                    screen = Game.Until(session, "EventYourReward");
                    Assert.Equal("x50", TextOf(screen, "Description"));
                    Assert.Equal(coins + 50, services.GameStateService.GameState.stats.coins);
                    session.Run("click EventYourReward/ButtonOkAnim/ButtonOk");

                    // The name for the ranking, typed over the suggested one; then the group's ranking, the player first.
                    Assert.Contains("[Input \"Placeholder name", Game.Until(session, "StarEventRewardsPopup2"));
                    session.Run("type StarEventRewardsPopup2/MainWindow/InputField Speedy Sam");
                    session.Run("click StarEventRewardsPopup2/MainWindow/ButtonsOkAnim/ButtonOk");
                    screen = Game.Until(session, "StarEventRanking");
                    var name = services.GameStateService.GameState.name;
                    Assert.Equal("Speedy Sam", name);
                    // Starts the text at the player's own row, so Count, PlayerName and
                    // CountPoints are read from that row and not from an earlier row of the
                    // ranking.
                    var mine = screen.Substring(screen.IndexOf("PlayerContainer (", StringComparison.Ordinal));
                    Assert.Equal("1.", TextOf(mine, "Count"));
                    Assert.Equal(name, TextOf(mine, "PlayerName"));
                    Assert.Equal("3", TextOf(mine, "CountPoints"));
                    session.Run("click StarEventRanking/MainWindow/ButtonsCloseAnim/ButtonClose");
                    session.Run("seconds 3");
                    Assert.Equal("#1", TextOf(session.Run("screen"), "Place_Text"));

                    // The server keeps the player's entry in the race's group.
                    var progress = services.GameStateService.GameState.starRaceProgress;
                    Assert.Equal(Welnevan.Model.TimedContestState.Compete, progress.state);
                    using (var http = new HttpClient())
                    {
                        var group = http.GetStringAsync(services.Parameters.awsApi + "contest/" + progress.groupName + "/").GetAwaiter().GetResult();
                        // Single throws unless the group holds exactly one entry, so this also
                        // asserts that the player is alone in a fresh group.
                        var entry = JsonDocument.Parse(group).RootElement.EnumerateArray().Single();
                        Assert.Equal(PlayerPrefs.GetString("ga_id"), entry.GetProperty("player_id").GetString());
                        Assert.Equal(name, entry.GetProperty("name").GetString());
                        Assert.Equal(3, entry.GetProperty("score").GetInt32());
                    }
                    // Ends this run so that the next session starts again from the same data and
                    // content folders.
                    session.Run("quit");
                }

                // The next start (the race lasts two hours here): the race begun in the last run runs on with its time left, the
                // typed name in its ranking; after its time it is complete, the player first of its result.
                using (var session = Session.Start(dataPath: data.Path, contentPath: content.Path))
                {
                    // Starts again on the same data and content, so the race and the name carry
                    // over.
                    Game.Until(session, "IconStarEvent");
                    session.Run("seconds 3");
                    var icon = Game.Node(session.Run("screen"), "IconStarEvent");
                    Assert.Equal("#1", TextOf(icon, "Place_Text"));
                    // Fewer than two hours remain because the race began in the last run, so the
                    // time shows as 1h and some minutes.
                    Assert.StartsWith("1h ", TextOf(icon, "Time"));
                    session.Run("click " + StarRaceIcon);
                    Assert.Equal("Speedy Sam", TextOf(Game.Until(session, "StarEventRanking"), "PlayerName"));
                    session.Run("click StarEventRanking/MainWindow/ButtonsCloseAnim/ButtonClose");
                    // 7200 seconds is the whole two-hour duration set above, so the race has
                    // surely ended when the icon is read.
                    session.Run("seconds 7200");
                    Assert.Equal("Complete", TextOf(Game.Node(session.Run("screen"), "IconStarEvent"), "Place_Text"));
                    session.Run("click " + StarRaceIcon);
                    var result = Game.Node(Game.Until(session, "StarEventRewardsPopup"), "StarEventRewardsPopup");
                    Assert.Equal("Star race complete", TextOf(result, "Title"));
                    Assert.Equal("Speedy Sam", TextOf(result, "PlayerName"));
                }
            }
        }

        // The happening's icon shows as the event begins; its intro opens on the map the first time the map shows
        // after that, with the event's time left; it does not open again: the next start shows
        // the star race's intro, and the one after neither.
        [Fact]
        public void TheHappeningsIntroOpensOnceOnTheMapAfterTheEventBegins()
        {
            using (var data = new Folder())
            {
                // The map shows the happening's icon as the event begins.
                Assert.Contains("IconEventWindow (", PlayerWhenTheEventsStart(data.Path, 2));
                using (var session = Session.Start(dataPath: data.Path))
                {
                    Game.Until(session, "EventIntroPopup");
                    session.Run("seconds 2");
                    var screen = session.Run("screen");
                    Assert.Equal("Treasure Rush", TextOf(screen, "Treasure Rush"));
                    // The intro opens just after the day-long event starts, so less than 24 hours
                    // and more than 23 remain.
                    Assert.Matches("^23h \\d+m$", TextOf(screen, "Time"));
                    session.Run("click EventIntroPopup/ButtonOkAnim/ButtonOk");
                    Game.Until(session, "HappeningView");
                }
                // The second start opens the star race's intro and not the happening's intro
                // again.
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var screen = Game.Until(session, "StarEventWindow");
                    Assert.DoesNotContain("EventIntroPopup (", screen);
                }
                // The third start opens neither intro.
                using (var session = Session.Start(dataPath: data.Path))
                {
                    Game.Until(session, "IconEventWindow");
                    session.Run("seconds 3");
                    var screen = session.Run("screen");
                    Assert.DoesNotContain("EventIntroPopup (", screen);
                    Assert.DoesNotContain("StarEventWindow (", screen);
                }
            }
        }

        // A player who has won the levels before this one (the game's own LevelService keeps them), accepted the consent
        // and stayed on the map until the happening and the star race began; the next start shows the happening's intro.
        private static string PlayerWhenTheEventsStart(string data, int level, string content = null)
        {
            using (var session = Session.Start(dataPath: data, contentPath: content))
            {
                Game.Until(session, "RodoScreen");
                var services = PlayTests.Services(session);
                // Wins levels 1 to level - 1, so level 3 leaves levels 1 and 2 won and level 3
                // next, which is what the race's Play opens.
                for (var won = 1; won < level; won++)
                {
                    services.LevelService.LevelWon(won, 1000, 1f);
                }
                // The won levels are saved before the consent is accepted, so the next start on
                // this data folder begins at the given level.
                services.GameStateService.Save();
                session.Run("click ButtonOk");
                // The events start twenty minutes (1200 seconds) after the settings arrive; the
                // extra 30 seconds leave a margin so both have begun when the screen is read.
                session.Run("seconds 1230");
                return session.Run("screen");
            }
        }

        // The intro's close shows the happening's view (as its button does); the view's close goes back to the map.
        private static void CloseHappeningIntro(Session session)
        {
            Game.Until(session, "EventIntroPopup");
            session.Run("click EventIntroPopup/ButtonClose/ButtonClose");
            Game.Until(session, "HappeningView");
            session.Run("click HappeningView/ButtonCloseAnim/ButtonClose");
            session.Run("seconds 2");
        }

        /// <summary>
        /// Opens the happening from its map icon and returns the screen after its view has settled.
        /// </summary>
        private static string OpenHappening(Session session)
        {
            session.Run("click " + HappeningIcon);
            var screen = Game.Until(session, "HappeningView");
            // The wait lets the view's animation finish before the screen is read.
            session.Run("seconds 3");
            return session.Run("screen");
        }

        // The happening's Play starts the board of its stage; returns the screen once the board takes taps.
        private static string PlayHappeningStage(Session session)
        {
            session.Run("click HappeningView/ButtonPlayAnim/ButtonPlay");
            Game.Until(session, Arrow);
            // The five seconds let the board's opening finish, so the arrows take taps.
            session.Run("seconds 5");
            return session.Run("screen");
        }
    }
}
