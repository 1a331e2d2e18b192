/*
 * Drives the game through text commands on a session ("click", "seconds", "tap", "drag", "screen")
 * and checks the map at start-up by reading the screen dump. The dump is parsed as lines whose
 * leading spaces give the nesting, with each object line beginning "Name (". Most tests first
 * build a data folder with ReturningPlayer in one session, then start a second session on the same
 * folder, so the second reads only what the first saved. Node, ChildAfter, Parent and PositionOf
 * pick objects, children, parents and coordinates out of that dump.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The map side of the start: consent, the forced update and the episode map of a returning player.
    public class MapTests
    {
        [Fact]
        public void ConsentIsAskedOnceAndKeptAcrossARestart()
        {
            // One data folder serves both sessions, so the second start sees the preference and
            // save the first one left.
            using (var data = new Folder())
            {
                using (var session = Session.Start(dataPath: data.Path))
                {
                    Game.Until(session, "RodoScreen");
                    // The key reads as 0 until the consent is accepted; after the click it must
                    // read 1.
                    Assert.False(PlayerPrefs.GetInt("rodo_accepted", 0) == 1);
                    Assert.Contains("clicked", session.Run("click ButtonOk"));
                    session.Run("seconds 2");
                    // Matching "RodoScreen (" at the start of a trimmed line finds the object
                    // itself, not a line that only mentions it.
                    Assert.DoesNotContain(Lines(session.Run("screen")), l => l.TrimStart().StartsWith("RodoScreen ("));
                    Assert.Equal(1, PlayerPrefs.GetInt("rodo_accepted", 0));
                }
                using (var session = Session.Start(dataPath: data.Path))
                {
                    Assert.Equal(1, PlayerPrefs.GetInt("rodo_accepted", 0));
                    // The boot ends (the map is loaded, the loader goes on past the consent) without asking again.
                    var log = WaitForLog(session, "LoaderPopup done");
                    // Three more seconds after the loader ends, so a late consent prompt would
                    // still show up in the log.
                    log += session.Run("seconds 3");
                    Assert.DoesNotContain("gdpr_displayed", log);
                    Assert.DoesNotContain(Lines(session.Run("screen")), l => l.TrimStart().StartsWith("RodoScreen ("));
                }
            }
        }

        [Fact]
        public void ABundleVersionAboveTheBuildsShowsTheForcedUpdateInsteadOfTheMap()
        {
            using (var content = new Folder())
            {
                // The game's content is copied first, so rewriting versions.json changes only this
                // test's copy.
                Game.CopyFolder(GameFolders.Find().ContentPath, content.Path);
                var versions = Path.Combine(content.Path, "versions.json");
                var text = File.ReadAllText(versions);
                // Every bundleVersion number becomes 1; the NotEqual check makes the test fail if
                // the pattern matched nothing.
                var changed = System.Text.RegularExpressions.Regex.Replace(text, "\"bundleVersion\"\\s*:\\s*[0-9.]+", "\"bundleVersion\": 1");
                Assert.NotEqual(text, changed);
                File.WriteAllText(versions, changed);

                using (var data = new Folder())
                {
                    // A player who already accepted the consent, so the absence of RodoScreen
                    // below comes from the update screen taking over.
                    ReturningPlayer(data.Path);
                    using (var session = Session.Start(dataPath: data.Path, contentPath: content.Path))
                    {
                        Game.Until(session, "ForceUpdatePopup");
                        session.Run("seconds 3");
                        var screen = session.Run("screen");
                        Assert.Contains(Lines(screen), l => l.TrimStart().StartsWith("ForceUpdatePopup ("));
                        Assert.DoesNotContain(Lines(screen), l => l.TrimStart().StartsWith("MapView ("));
                        Assert.DoesNotContain(Lines(screen), l => l.TrimStart().StartsWith("RodoScreen ("));
                    }
                }
            }
        }

        [Fact]
        public void AReturningPlayerSeesTheMapWithItsNodesAvatarAndHud()
        {
            using (var data = new Folder())
            {
                ReturningPlayer(data.Path);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    Game.Until(session, "MapView");
                    var lines = Lines(session.Run("screen"));
                    Assert.DoesNotContain(lines, l => l.TrimStart().StartsWith("RodoScreen ("));
                    // The level nodes: 1 and 2 open, 3 locked, none for a level 0; the player's avatar on level 2.
                    Assert.Equal("Open", ChildAfter(lines, "Level_1 ("));
                    Assert.Equal("Open", ChildAfter(lines, "Level_2 ("));
                    Assert.Equal("Locked", ChildAfter(lines, "Level_3 ("));
                    Assert.DoesNotContain(lines, l => l.TrimStart().StartsWith("Level_0 ("));
                    Assert.Contains("PlayerMapAvatar", Node(lines, "Level_2 ("));
                    Assert.DoesNotContain("PlayerMapAvatar", Node(lines, "Level_1 ("));
                    // The next episode begins above the player's: its banner across the map.
                    Assert.Contains(lines, l => l.TrimStart().StartsWith("EpisodeBanner ("));
                    // The HUD: lives and coins in the top bar.
                    var services = PlayTests.Services(session);
                    // A Counter line must end with the stat in quotes (5 lives gives a line ending
                    // in "5" in quotes), and its parent in the dump must be Heart.
                    Assert.Contains(lines, l => l.TrimStart().StartsWith("Counter (") && l.EndsWith("\"" + services.GameStateService.GameState.stats.lifes + "\"")
                        && Parent(lines, l) == "Heart");
                    Assert.Contains(lines, l => l.TrimStart().StartsWith("Counter (") && l.EndsWith("\"" + services.GameStateService.GameState.stats.coins + "\"")
                        && Parent(lines, l) == "CoinTop");
                }
            }
        }

        [Fact]
        public void DraggingTheMapScrollsTheCameraWithinTheMapsBounds()
        {
            using (var data = new Folder())
            {
                ReturningPlayer(data.Path);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    Game.Until(session, "MapView");
                    session.Run("seconds 2");
                    var camera = Camera.main.transform;
                    var start = camera.position.y;
                    // MinMaxPosition with float.MaxValue gives the highest camera y; the drags
                    // below must stop exactly there.
                    var top = PlayTests.Services(session).MapService.MinMaxPosition(float.MaxValue);
                    Assert.True(top > start + 4, "the map reaches above the screen: top " + top + ", camera " + start);

                    // A finger drawn 4 units down the screen pulls the map down: the camera goes up.
                    Drag(session, 2f, -2f);
                    var moved = camera.position.y;
                    Assert.InRange(moved, start + 3.5f, start + 4.01f);

                    // Far further up: the camera stops at the top of the map.
                    Drag(session, 4f, -4f);
                    Drag(session, 4f, -4f);
                    Drag(session, 4f, -4f);
                    Assert.Equal(top, camera.position.y, 3);

                    // And far down: at the bottom (the camera's lowest place).
                    for (var i = 0; i < 5; i++)
                    {
                        // Five 8-unit drags down, 40 units in all, enough to reach the lowest
                        // position given by MinMaxPosition(float.MinValue).
                        Drag(session, -4f, 4f);
                    }
                    Assert.Equal(PlayTests.Services(session).MapService.MinMaxPosition(float.MinValue), camera.position.y, 3);
                }
            }
        }

        [Fact]
        public void TappingAnOpenNodeOpensItsLevelStartAndALockedOneDoesNot()
        {
            using (var data = new Folder())
            {
                ReturningPlayer(data.Path);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    Game.Until(session, "MapView");
                    session.Run("seconds 2");
                    var lines = Lines(session.Run("screen"));

                    // The positions come from the dump taken before any tap, so both taps use the
                    // map as it first stood.
                    session.Run("tap " + PositionOf(lines, "Level_3 ("));
                    session.Run("seconds 2");
                    Assert.DoesNotContain(Lines(session.Run("screen")), l => l.TrimStart().StartsWith("LevelStart ("));

                    session.Run("tap " + PositionOf(lines, "Level_2 ("));
                    Game.Until(session, "LevelStart", 5);
                    // LastIndex records the level whose node was tapped.
                    Assert.Equal(2, PlayTests.Services(session).MapService.LastIndex);
                }
            }
        }

        // A player who has won level 1 (the game's own LevelService and GameStateService keep it) and
        // accepted the consent, as after a first run; the data folder then holds what the next start reads.
        private static void ReturningPlayer(string dataPath)
        {
            // The first start on a new folder stops at the consent; the win and save happen before
            // Ok, then the click stores the acceptance.
            using (var session = Session.Start(dataPath: dataPath))
            {
                Game.Until(session, "RodoScreen");
                var services = PlayTests.Services(session);
                services.LevelService.LevelWon(1, 1000, 1f);
                services.GameStateService.Save();
                session.Run("click ButtonOk");
                session.Run("seconds 2");
                // Winning level 1 moves the player's level to 2, the node the map tests expect the
                // avatar on.
                Assert.Equal(2, services.GameStateService.Level);
            }
        }

        // A finger down at (0, camera + fromY), drawn in screen space to (0, camera + toY) in 10 frames, then lifted.
        private static void Drag(Session session, float fromY, float toY)
        {
            // Offsets are taken from the camera's current y, so the same call works wherever the
            // map has scrolled.
            var y = Camera.main.transform.position.y;
            // InvariantCulture keeps "." as the decimal sign; with y=10, Drag(2, -2) sends "drag 0
            // 12 0 8".
            session.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag 0 {0} 0 {1}", y + fromY, y + toY));
        }

        private static string WaitForLog(Session session, string text, int seconds = 30)
        {
            var log = "";
            // Runs one second at a time, up to the given count, stopping as soon as the text
            // shows; all output is kept so callers can search the earlier part too.
            for (var i = 0; i < seconds && !log.Contains(text); i++)
            {
                log += session.Run("seconds 1");
            }
            Assert.Contains(text, log);
            return log;
        }

        private static string[] Lines(string screen)
        {
            // Trimming '\r' lets the dump split the same way with CRLF or LF line ends.
            return screen.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        private static int Depth(string line)
        {
            // Depth is the count of leading spaces, e.g. "    Open (" gives 4.
            return line.Length - line.TrimStart(' ').Length;
        }

        // The lines of the object that starts this way and of its children.
        private static string Node(string[] lines, string start)
        {
            var i = Array.FindIndex(lines, l => l.TrimStart().StartsWith(start));
            Assert.True(i >= 0, start + " not on the screen");
            var depth = Depth(lines[i]);
            var node = lines[i];
            // Collects the following lines that are deeper than the start line, stopping at the
            // first sibling or ancestor.
            for (var j = i + 1; j < lines.Length && Depth(lines[j]) > depth; j++)
            {
                node += "\n" + lines[j];
            }
            return node;
        }

        private static string ChildAfter(string[] lines, string start)
        {
            var i = Array.FindIndex(lines, l => l.TrimStart().StartsWith(start));
            Assert.True(i >= 0, start + " not on the screen");
            // Takes the next line, which is the first child when the node has children, and keeps
            // the name before " (".
            var child = lines[i + 1].TrimStart();
            return child.Substring(0, child.IndexOf(" ("));
        }

        private static string Parent(string[] lines, string line)
        {
            // Finds the first line equal to the given one, then walks back to the nearest
            // shallower line, its parent; a top-level line gives null.
            var i = Array.IndexOf(lines, line);
            for (var j = i - 1; j >= 0; j--)
            {
                if (Depth(lines[j]) < Depth(line))
                {
                    var parent = lines[j].TrimStart();
                    return parent.Substring(0, parent.IndexOf(" ("));
                }
            }
            return null;
        }

        // "X Y" of the object that starts this way, as the screen prints it.
        private static string PositionOf(string[] lines, string start)
        {
            // First throws if no line starts this way; the text between the first "(" and ")" is
            // the printed position.
            var line = lines.First(l => l.TrimStart().StartsWith(start)).TrimStart();
            var open = line.IndexOf('(');
            var inner = line.Substring(open + 1, line.IndexOf(')') - open - 1);
            // "(1.5, -2)" becomes "1.5 -2", the form the tap command takes.
            return string.Join(" ", inner.Split(',').Select(p => p.Trim()));
        }
    }
}
