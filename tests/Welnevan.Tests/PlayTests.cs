using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // Playing a level as the player does: taps on the board's arrow tiles (their world positions read from the screen).
    public class PlayTests
    {
        private const string Arrow = "arrow/Arrow.prefab";
        private const string BlueCar = "blue/blue.prefab";

        [Fact]
        public void ANewPlayerGoesFromTheConsentStraightToTheBoardOfLevelOne()
        {
            using (var session = Session.Start())
            {
                var screen = StartLevelOne(session);
                Assert.Contains("GameView (", screen);
                // Level one shows three arrows and two blue cars before its single move.
                Assert.Equal(3, Positions(screen, Arrow).Count);
                Assert.Equal(2, Positions(screen, BlueCar).Count);
                Assert.Equal("1", TextOf(screen, "MovesLeftText_Child"));
            }
        }

        [Fact]
        public void OneTapWinsLevelOneThenTheMapOpensLevelTwoAndKeepsItAfterARestart()
        {
            // A folder of its own, so the progress read back by the second session is this test's
            // alone.
            var data = Path.Combine(Path.GetTempPath(), "welnevan-play-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var session = Session.Start(dataPath: data))
                {
                    var screen = StartLevelOne(session);
                    // The third blue car drives in beside the two others: the line of three crashes and the move is spent.
                    Tap(session, Columns(screen).Last());
                    screen = Game.Until(session, "FinishLevelComplitedScreen");
                    // The one move is spent, and the three blue cars have crashed off the board.
                    Assert.Equal("0", TextOf(screen, "MovesLeftText_Child"));
                    Assert.Empty(Positions(screen, BlueCar));
                    Assert.Equal("Level 1 complete!", TextOf(screen, "Level"));
                    // The final score is 60, the points for a line of three.
                    Assert.Equal("60", TextOf(screen, "Counter"));

                    session.Run("click ButtonRetry");
                    screen = Game.Until(session, "LevelStart");
                    Assert.Equal("Level 2", TextOf(screen, "Level"));
                    // Winning level 1 opens level 2 on the map but not level 3.
                    Assert.True(IsOpen(screen, "Level_2"));
                    Assert.False(IsOpen(screen, "Level_3"));
                }
                // A new session on the same folder: the opened level has to come back from disk.
                using (var session = Session.Start(dataPath: data))
                {
                    var screen = Game.Until(session, "Level_2");
                    Assert.True(IsOpen(screen, "Level_2"));
                    Assert.False(IsOpen(screen, "Level_3"));
                }
            }
            finally
            {
                // Directory.Delete throws on a missing folder, and a failing session may never
                // have made one.
                if (Directory.Exists(data))
                {
                    Directory.Delete(data, true);
                }
            }
        }

        [Fact]
        public void RunningOutOfMovesOffersAContinueThenTheLosePopupRetriesOrGoesToTheMapWithALifeSpent()
        {
            using (var session = Session.Start())
            {
                var screen = StartLevelThree(session);
                // Level 3 starts with six moves.
                Assert.Equal("6", TextOf(screen, "MovesLeftText_Child"));
                // Six blue cars beside the blue sign's column, never three in a line: the moves run out, the target is not met.
                var arrows = Columns(screen);
                PlaySixMovesWithoutAMatch(session, arrows);
                // This player is offered the coins-only continue, not the popup with an ad.
                screen = Game.Until(session, "Pay2ContinueScr");
                Assert.Equal("0", TextOf(screen, "MovesLeftText_Child"));
                Assert.Equal("Out of moves!", TextOf(screen, "Level"));

                // Declining the continue fails the level.
                session.Run("click ButtonClose");
                screen = Game.Until(session, "FinishLevelFailedScreen");
                Assert.Equal("Level 3 failed", TextOf(screen, "Level"));
                // The failed screen shows target progress "0/1": the sign still stands.
                Assert.Contains("\"0/1\"", screen);

                session.Run("click ButtonRetry");
                Game.Until(session, Arrow);
                session.Run("seconds 5");
                screen = session.Run("screen");
                // Retrying restarts the same level with its six moves and an empty road.
                Assert.Equal("6", TextOf(screen, "MovesLeftText_Child"));
                Assert.Empty(Positions(screen, BlueCar));

                PlaySixMovesWithoutAMatch(session, arrows);
                Game.Until(session, "Pay2ContinueScr");
                session.Run("click ButtonClose");
                Game.Until(session, "FinishLevelFailedScreen");
                session.Run("click ButtonClose");
                screen = Game.Until(session, "Level_3");
                Assert.True(IsOpen(screen, "Level_3"));
                // Two lost tries leave the map Counter at 3, against 4 after the single loss in
                // the exit test.
                Assert.Equal("3", TextOf(screen, "Counter"));
            }
        }

        [Fact]
        public void WhenNoArrowTileIsFreeTheEndOfSpaceBannerShowsAndTheLevelIsLostWithMovesLeft()
        {
            var data = NewDataFolder();
            try
            {
                WinLevelsBefore(data, 27);
                using (var session = Session.Start(dataPath: data))
                {
                    // Level 27: a blue sign and a blocker above two columns of three places, an orange car atop the right one.
                    var screen = OpenLevelFromMap(session, 27);
                    // Level 27 starts with eight moves.
                    Assert.Equal("8", TextOf(screen, "MovesLeftText_Child"));
                    var arrows = Columns(screen);
                    // Two columns means two arrow tiles.
                    Assert.Equal(2, arrows.Count);

                    // Blue, orange, orange, blue taken in turn: never three in a line; the fifth car fills the last arrow tile.
                    foreach (var column in new[] { 0, 1, 0, 1 })
                    {
                        Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    // After four cars there is still a free arrow tile, so no banner shows yet.
                    Assert.DoesNotContain("EndOfSpaceBaner", session.Run("screen"));
                    Tap(session, arrows[0]);
                    // The banner shows only briefly, so it is polled with Soon.
                    screen = Soon(session, "Game/RuleBaner/EndOfSpaceBaner");
                    Assert.Equal("No more room on the road!", TextOf(screen, "Text"));
                    // 8 moves minus 5 taps leaves 3, and the level is lost anyway.
                    Assert.Equal("3", TextOf(screen, "MovesLeftText_Child"));

                    // The level is lost with its moves left, without a continue offer.
                    screen = Game.Until(session, "FinishLevelFailedScreen");
                    Assert.Equal("Level 27 failed", TextOf(screen, "Level"));
                    Assert.Contains("\"0/1\"", screen);
                    // Running out of road never offers a continue; that offer comes only when the
                    // moves run out.
                    Assert.DoesNotContain("Pay2ContinueScr", screen);
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void WinningWithMovesLeftTurnsThemIntoRushHourPointsAndTheStarsShow()
        {
            using (var session = Session.Start())
            {
                var screen = StartLevelThree(session);
                var arrows = Columns(screen);
                // Three blue cars up the middle column: the line of three crashes under the blue sign and knocks it down.
                Tap(session, arrows[2]);
                session.Run("seconds 3");
                Tap(session, arrows[2]);
                session.Run("seconds 3");
                Tap(session, arrows[2]);
                // The won banner shows only briefly, so it is polled with Soon.
                screen = Soon(session, "Game/ResultBaner/WonBaner");
                Assert.Equal("Well done!", TextOf(screen, "Title"));
                Assert.Equal("3", TextOf(screen, "MovesLeftText_Child"));
                // 60 for the line of three, 100 for the sign: one star of the level's 60/200/400.
                Assert.Equal(160, Services(session).GameService.Model.ScoreController.Score);
                // 160 is at least 60 but below 200, so one star is lit.
                Assert.Equal(new[] { "Star1" }, Stars(screen));

                // Rush hour: each of the three moves left drives a car in for 100 points.
                screen = Game.Until(session, "Game/RushHours/RushHoursBackground");
                screen = Game.Until(session, "FinishLevelComplitedScreen");
                // Cut from the popup's line so the popup's Level and Counter are read, not the
                // HUD's.
                var popup = screen.Substring(screen.IndexOf("FinishLevelComplitedScreen (", StringComparison.Ordinal));
                Assert.Equal("Level 3 complete!", TextOf(popup, "Level"));
                // 160 plus 3 moves at 100 each gives 460.
                Assert.Equal("460", TextOf(popup, "Counter"));
                Assert.Equal("0", TextOf(screen, "MovesLeftText_Child"));
                // 460 is at least 400, so all three stars are lit.
                Assert.Equal(new[] { "Star1", "Star2", "Star3" }, Stars(screen));

                // The stars are kept: the level's start popup, opened again from the map, shows all three.
                session.Run("click ButtonClose");
                // Waits for the map, which shows the next level's node after a win.
                Game.Until(session, "Level_4");
                session.Run("seconds 2");
                Tap(session, Positions(session.Run("screen"), "Level_3")[0]);
                screen = Game.Until(session, "LevelStart");
                Assert.Equal("Level 3", TextOf(screen, "Level"));
                // The start popup's stars are StarA, StarB and StarC. Stars() skips them because a
                // letter follows "Star".
                Assert.Contains("StarA (", screen);
                Assert.Contains("StarB (", screen);
                Assert.Contains("StarC (", screen);
            }
        }

        [Fact]
        public void TheSettingsRingsSoundAndMusicSwitchesAreKeptAcrossARestart()
        {
            var data = NewDataFolder();
            try
            {
                using (var session = Session.Start(dataPath: data))
                {
                    StartLevelOne(session);
                    var audio = Services(session).AudioService;
                    // Sound and music both start on.
                    Assert.True(audio.IsSoundOn);
                    Assert.True(audio.IsMusicOn);
                    session.Run("click ButtonSettings");
                    Game.Until(session, "SettingsRing");
                    session.Run("click ButtonSound");
                    session.Run("click ButtonMusic");
                    Assert.False(audio.IsSoundOn);
                    Assert.False(audio.IsMusicOn);
                    // Off is stored as 0. The default passed is 1, so a missing key fails the
                    // assertion.
                    Assert.Equal(0, PlayerPrefs.GetInt("fx_on", 1));
                    Assert.Equal(0, PlayerPrefs.GetInt("music_on", 1));
                    Assert.Equal("ButtonSoundOff", IconOf("ButtonSound"));
                    Assert.Equal("ButtonMusicOff", IconOf("ButtonMusic"));

                    // Music back on: only the sound stays off.
                    session.Run("click ButtonMusic");
                    Assert.True(audio.IsMusicOn);
                    Assert.Equal("ButtonMusic", IconOf("ButtonMusic"));
                }
                using (var session = Session.Start(dataPath: data))
                {
                    // Waits until the new session has read its saved switches.
                    session.Run("seconds 5");
                    var audio = Services(session).AudioService;
                    Assert.False(audio.IsSoundOn);
                    Assert.True(audio.IsMusicOn);
                    Assert.Equal(0, PlayerPrefs.GetInt("fx_on", 1));
                    // The default here is 0, so the 1 has to be stored rather than defaulted.
                    Assert.Equal(1, PlayerPrefs.GetInt("music_on", 0));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void TheSettingsRingsResetAsksThenRestartsTheBoardWithAllItsMovesForALife()
        {
            using (var session = Session.Start())
            {
                var screen = StartLevelThree(session);
                var arrows = Columns(screen);
                Tap(session, arrows[0]);
                session.Run("seconds 3");
                Tap(session, arrows[4]);
                session.Run("seconds 3");
                screen = session.Run("screen");
                // Taps in columns 0 and 4 make no line: 6 minus 2 leaves 4 moves.
                Assert.Equal("4", TextOf(screen, "MovesLeftText_Child"));
                Assert.Equal(2, Positions(screen, BlueCar).Count);
                // The lives are read before the reset, to compare after it.
                var lives = Services(session).GameStateService.GameState.stats.lifes;

                session.Run("click ButtonSettings");
                Game.Until(session, "SettingsRing");
                session.Run("click ButtonReset");
                screen = Game.Until(session, "ResetLevel");
                Assert.Equal("Reset level?", TextOf(screen, "Level"));
                // ButtonRetry confirms the reset.
                session.Run("click ButtonRetry");
                Game.Until(session, Arrow);
                session.Run("seconds 5");
                screen = session.Run("screen");
                Assert.DoesNotContain("ResetLevel (", screen);
                Assert.Equal("6", TextOf(screen, "MovesLeftText_Child"));
                Assert.Empty(Positions(screen, BlueCar));
                // The reset costs exactly one life.
                Assert.Equal(lives - 1, Services(session).GameStateService.GameState.stats.lifes);

                // The new board takes taps.
                Tap(session, Columns(screen)[1]);
                session.Run("seconds 3");
                Assert.Equal("5", TextOf(session.Run("screen"), "MovesLeftText_Child"));
            }
        }

        // Runs frames, five at a time, until the screen shows the object named (for what shows only a short while).
        private static string Soon(Session session, string name, int seconds = 10)
        {
            // Each check runs 5 frames, and there are 6 checks per second given. The default of 10
            // means 60 checks, 300 frames.
            for (var i = 0; i < seconds * 6; i++)
            {
                session.Run("frames 5");
                var screen = session.Run("screen");
                // The name must start a trimmed line and be followed at once by " (", so a longer
                // name that starts the same does not match.
                if (screen.Split('\n').Any(line => line.TrimStart().StartsWith(name + " (", StringComparison.Ordinal)))
                {
                    return screen;
                }
            }
            // The message carries the last screen, to show what was there instead.
            throw new Exception(name + " did not show within " + seconds + " s:\n" + session.Run("screen"));
        }

        // The in-game star bar's stars that are lit.
        private static string[] Stars(string screen)
        {
            // "Star1 (x, y)" passes: index 4 is a digit and the line is longer than 5. "StarA"
            // from the start popup does not.
            return screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Star") && l.Length > 5 && char.IsDigit(l[4]))
                .Select(l => l.Substring(0, l.IndexOf(' '))).ToArray();
        }

        // The sprite shown on the settings ring button's icon.
        private static string IconOf(string button)
        {
            // The path runs from the ring through the button's "Anim" parent to its Icon. Find
            // only sees active objects.
            var icon = GameObject.Find("SettingsRing/Ring/" + button + "Anim/" + button + "/Icon");
            Assert.NotNull(icon);
            var sprite = icon.GetComponent<Image>().sprite;
            return sprite == null ? null : sprite.name;
        }

        internal static ICarServices Services(Session session)
        {
            // The session's start component must be the CarController, or the cast throws.
            return ((CarController)session.StartComponent).Services;
        }

        // A data folder for one test; the player's data folders are temporary.
        private static string NewDataFolder()
        {
            return Path.Combine(Path.GetTempPath(), "welnevan-play-" + Guid.NewGuid().ToString("N"));
        }

        // A player who has won the levels before this one (the game's own LevelService keeps them) and accepted the
        // consent, as after a first run; the next start shows the map.
        internal static void WinLevelsBefore(string data, int level)
        {
            using (var session = Session.Start(dataPath: data))
            {
                // Waits for the consent popup, so the services exist before progress is written.
                Game.Until(session, "RodoScreen");
                var services = Services(session);
                // Marks levels 1 to level − 1 as won. For level 24 that is 23 wins.
                for (var won = 1; won < level; won++)
                {
                    services.LevelService.LevelWon(won, 1000, 1f);
                }
                // Saved before the consent is accepted, so the next session reads the wins from
                // disk.
                services.GameStateService.Save();
                session.Run("click ButtonOk");
                session.Run("seconds 2");
            }
        }

        // From the map: the level's node opens its start popup, Play starts it; returns the screen once its board takes taps.
        internal static string OpenLevelFromMap(Session session, int level)
        {
            var screen = Game.Until(session, "Level_" + level);
            // The node's position is taken from a new screen after the pause, not from the one the
            // wait returned.
            session.Run("seconds 2");
            Tap(session, Positions(session.Run("screen"), "Level_" + level)[0]);
            Game.Until(session, "LevelStart", 10);
            session.Run("click ButtonPlay");
            Game.Until(session, Arrow);
            // Five seconds for the cars to fall in, before taps count.
            session.Run("seconds 5");
            return session.Run("screen");
        }

        private static void PlaySixMovesWithoutAMatch(Session session, List<Tuple<float, float>> arrows)
        {
            // Column 2, under the sign, is never tapped. Row 1 becomes b b . b b and row 2 b b . .
            // ., so no three touch.
            foreach (var column in new[] { 0, 1, 3, 4, 0, 1 })
            {
                Tap(session, arrows[column]);
                session.Run("seconds 3");
            }
        }

        // Levels 1 and 2 won by taps (level 2 has no objective: its five moves played win it), then level 3 started
        // from the level popup that the win's Next opens; returns the screen once level 3's board takes taps.
        internal static string StartLevelThree(Session session)
        {
            var screen = StartLevelOne(session);
            // The last of level one's three arrows wins it.
            Tap(session, Columns(screen).Last());
            Game.Until(session, "FinishLevelComplitedScreen");
            session.Run("click ButtonRetry");
            Game.Until(session, "LevelStart");
            session.Run("click ButtonPlay");
            screen = Game.Until(session, Arrow);
            session.Run("seconds 5");
            CloseTutorialPopup(session);
            var arrows = Columns(screen);
            // The same five taps that win level 2 in PlayRulesTests: red, red, blue, blue, red
            // with no line of three.
            foreach (var column in new[] { 2, 2, 2, 1, 3 })
            {
                Tap(session, arrows[column]);
                session.Run("seconds 3");
            }
            Game.Until(session, "FinishLevelComplitedScreen");
            session.Run("click ButtonRetry");
            Game.Until(session, "LevelStart");
            session.Run("click ButtonPlay");
            Game.Until(session, Arrow);
            session.Run("seconds 5");
            return session.Run("screen");
        }

        // Level 2 starts with its tutorial popup: its button closes it, then the hand shows the one arrow that takes the
        // first tap (the third column's).
        internal static void CloseTutorialPopup(Session session)
        {
            Game.Until(session, "TutorialScreen1(Clone)", 10);
            session.Run("click TutorialScreen1(Clone)/MainWindow/ButtonPlayAnim/ButtonPlay");
            // The hand shows once the popup is closed; only then does the first tap count.
            Game.Until(session, "tutorial/HelperHand.prefab", 10);
        }

        // The board's arrow tiles from left to right.
        internal static List<Tuple<float, float>> Columns(string screen)
        {
            // Ordered by x, so the index is the column counted from the left.
            return Positions(screen, Arrow).OrderBy(p => p.Item1).ToList();
        }

        [Fact]
        public void TheSettingsRingsExitAsksBeforeQuittingThenTheLevelCountsAsLostAndTheMapShows()
        {
            using (var session = Session.Start())
            {
                StartLevelOne(session);
                session.Run("click ButtonSettings");
                var screen = Game.Until(session, "SettingsRing");
                Assert.Contains("ButtonSound (", screen);
                Assert.Contains("ButtonMusic (", screen);
                Assert.Contains("ButtonReset (", screen);

                // Exit asks for confirmation first; ButtonQuit confirms it.
                session.Run("click ButtonExit");
                screen = Game.Until(session, "QuitLevelPopup");
                Assert.Equal("Quit level?", TextOf(screen, "Level"));
                session.Run("click ButtonQuit");
                Game.Until(session, "FinishLevelFailedScreen");
                session.Run("click ButtonClose");
                // After quitting, the map still has level 1 open and level 2 locked.
                screen = Game.Until(session, "Level_1");
                Assert.True(IsOpen(screen, "Level_1"));
                Assert.False(IsOpen(screen, "Level_2"));
                // One quit leaves the Counter at 4, one above the 3 after the two losses in the
                // level-3 test.
                Assert.Equal("4", TextOf(screen, "Counter"));
            }
        }

        // A new player: the consent popup, then level 1 starts by itself; returns the screen once its arrows show.
        internal static string StartLevelOne(Session session)
        {
            // A new player gets the consent popup first, and accepting it starts level 1.
            Game.Until(session, "RodoScreen");
            session.Run("click ButtonOk");
            var screen = Game.Until(session, Arrow);
            // The board shows, then the cars fall in: wait until the game takes taps (the loader is gone).
            session.Run("seconds 5");
            return session.Run("screen");
        }

        internal static void Tap(Session session, Tuple<float, float> at)
        {
            // InvariantCulture writes 1.5 as "1.5", never "1,5", whatever the machine's culture.
            session.Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", at.Item1, at.Item2));
        }

        // The world positions of the active objects of that name: "name (x, y)" lines of the screen.
        internal static List<Tuple<float, float>> Positions(string screen, string name)
        {
            var found = new List<Tuple<float, float>>();
            foreach (var line in screen.Split('\n'))
            {
                var text = line.Trim();
                if (!text.StartsWith(name + " (", StringComparison.Ordinal))
                {
                    continue;
                }
                // Takes the text between "name (" and the first ')', then splits it at ','.
                // "blue/blue.prefab (0.5, -1.25)" gives "0.5" and " -1.25".
                var inside = text.Substring(name.Length + 2, text.IndexOf(')') - name.Length - 2).Split(',');
                // float.Parse's default styles allow the leading space left by the split.
                found.Add(Tuple.Create(float.Parse(inside[0], CultureInfo.InvariantCulture), float.Parse(inside[1], CultureInfo.InvariantCulture)));
            }
            return found;
        }

        // The text of the first active object of that name: "name (x, y) "text"".
        internal static string TextOf(string screen, string name)
        {
            // Only the first line of that name that holds a quote counts; a nameless or textless
            // line is skipped.
            var line = screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " (", StringComparison.Ordinal) && l.Contains("\""));
            Assert.True(line != null, name + " with a text is not on the screen:\n" + screen);
            var start = line.IndexOf('"');
            // The text runs from the first quote to the last one, so quotes inside the text are
            // kept: `Counter (0, 0) "+5"` gives +5.
            return line.Substring(start + 1, line.LastIndexOf('"') - start - 1);
        }

        // A map level node is open when its "Open" child is shown (a locked one shows "Locked").
        internal static bool IsOpen(string screen, string level)
        {
            var lines = screen.Split('\n');
            // The first line with that name is the node, and its indentation marks its depth.
            var index = Array.FindIndex(lines, l => l.Trim().StartsWith(level + " (", StringComparison.Ordinal));
            Assert.True(index >= 0, level + " is not on the screen");
            var depth = lines[index].Length - lines[index].TrimStart().Length;
            // The scan covers only the lines indented deeper than the node, its children, and
            // stops at the next line at the same depth or less.
            for (var i = index + 1; i < lines.Length && lines[i].Length - lines[i].TrimStart().Length > depth; i++)
            {
                if (lines[i].Trim().StartsWith("Open (", StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
