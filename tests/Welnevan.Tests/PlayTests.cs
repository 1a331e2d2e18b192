using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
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
                Assert.Equal(3, Positions(screen, Arrow).Count);
                Assert.Equal(2, Positions(screen, BlueCar).Count);
                Assert.Equal("1", TextOf(screen, "MovesLeftText_Child"));
            }
        }

        [Fact]
        public void OneTapWinsLevelOneThenTheMapOpensLevelTwoAndKeepsItAfterARestart()
        {
            var data = Path.Combine(Path.GetTempPath(), "welnevan-play-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var session = Session.Start(dataPath: data))
                {
                    var screen = StartLevelOne(session);
                    // The third blue car drives in beside the two others: the line of three crashes and the move is spent.
                    Tap(session, Columns(screen).Last());
                    screen = Game.Until(session, "FinishLevelComplitedScreen");
                    Assert.Equal("0", TextOf(screen, "MovesLeftText_Child"));
                    Assert.Empty(Positions(screen, BlueCar));
                    Assert.Equal("Level 1 complete!", TextOf(screen, "Level"));
                    Assert.Equal("60", TextOf(screen, "Counter"));

                    session.Run("click ButtonRetry");
                    screen = Game.Until(session, "LevelStart");
                    Assert.Equal("Level 2", TextOf(screen, "Level"));
                    Assert.True(IsOpen(screen, "Level_2"));
                    Assert.False(IsOpen(screen, "Level_3"));
                }
                using (var session = Session.Start(dataPath: data))
                {
                    var screen = Game.Until(session, "Level_2");
                    Assert.True(IsOpen(screen, "Level_2"));
                    Assert.False(IsOpen(screen, "Level_3"));
                }
            }
            finally
            {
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
                Assert.Equal("6", TextOf(screen, "MovesLeftText_Child"));
                // Six blue cars beside the blue sign's column, never three in a line: the moves run out, the target is not met.
                var arrows = Columns(screen);
                PlaySixMovesWithoutAMatch(session, arrows);
                screen = Game.Until(session, "Pay2ContinueScr");
                Assert.Equal("0", TextOf(screen, "MovesLeftText_Child"));
                Assert.Equal("Out of moves!", TextOf(screen, "Level"));

                session.Run("click ButtonClose");
                screen = Game.Until(session, "FinishLevelFailedScreen");
                Assert.Equal("Level 3 failed", TextOf(screen, "Level"));
                Assert.Contains("\"0/1\"", screen);

                session.Run("click ButtonRetry");
                Game.Until(session, Arrow);
                session.Run("seconds 5");
                screen = session.Run("screen");
                Assert.Equal("6", TextOf(screen, "MovesLeftText_Child"));
                Assert.Empty(Positions(screen, BlueCar));

                PlaySixMovesWithoutAMatch(session, arrows);
                Game.Until(session, "Pay2ContinueScr");
                session.Run("click ButtonClose");
                Game.Until(session, "FinishLevelFailedScreen");
                session.Run("click ButtonClose");
                screen = Game.Until(session, "Level_3");
                Assert.True(IsOpen(screen, "Level_3"));
                Assert.Equal("3", TextOf(screen, "Counter"));
            }
        }

        private static void PlaySixMovesWithoutAMatch(Session session, List<Tuple<float, float>> arrows)
        {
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
            Tap(session, Columns(screen).Last());
            Game.Until(session, "FinishLevelComplitedScreen");
            session.Run("click ButtonRetry");
            Game.Until(session, "LevelStart");
            session.Run("click ButtonPlay");
            screen = Game.Until(session, Arrow);
            session.Run("seconds 5");
            var arrows = Columns(screen);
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

        // The board's arrow tiles from left to right.
        internal static List<Tuple<float, float>> Columns(string screen)
        {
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

                session.Run("click ButtonExit");
                screen = Game.Until(session, "QuitLevelPopup");
                Assert.Equal("Quit level?", TextOf(screen, "Level"));
                session.Run("click ButtonQuit");
                Game.Until(session, "FinishLevelFailedScreen");
                session.Run("click ButtonClose");
                screen = Game.Until(session, "Level_1");
                Assert.True(IsOpen(screen, "Level_1"));
                Assert.False(IsOpen(screen, "Level_2"));
                Assert.Equal("4", TextOf(screen, "Counter"));
            }
        }

        // A new player: the consent popup, then level 1 starts by itself; returns the screen once its arrows show.
        internal static string StartLevelOne(Session session)
        {
            Game.Until(session, "RodoScreen");
            session.Run("click ButtonOk");
            var screen = Game.Until(session, Arrow);
            // The board shows, then the cars fall in: wait until the game takes taps (the loader is gone).
            session.Run("seconds 5");
            return session.Run("screen");
        }

        internal static void Tap(Session session, Tuple<float, float> at)
        {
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
                var inside = text.Substring(name.Length + 2, text.IndexOf(')') - name.Length - 2).Split(',');
                found.Add(Tuple.Create(float.Parse(inside[0], CultureInfo.InvariantCulture), float.Parse(inside[1], CultureInfo.InvariantCulture)));
            }
            return found;
        }

        // The text of the first active object of that name: "name (x, y) "text"".
        internal static string TextOf(string screen, string name)
        {
            var line = screen.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(name + " (", StringComparison.Ordinal) && l.Contains("\""));
            Assert.True(line != null, name + " with a text is not on the screen:\n" + screen);
            var start = line.IndexOf('"');
            return line.Substring(start + 1, line.LastIndexOf('"') - start - 1);
        }

        // A map level node is open when its "Open" child is shown (a locked one shows "Locked").
        internal static bool IsOpen(string screen, string level)
        {
            var lines = screen.Split('\n');
            var index = Array.FindIndex(lines, l => l.Trim().StartsWith(level + " (", StringComparison.Ordinal));
            Assert.True(index >= 0, level + " is not on the screen");
            var depth = lines[index].Length - lines[index].TrimStart().Length;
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
