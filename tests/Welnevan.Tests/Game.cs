using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // Drives the game as the player does: the same session, the same commands a person types.
    public static class Game
    {
        // Runs frames, a second at a time, until the screen shows the object named, or the time is up.
        public static string Until(Session session, string name, int seconds = 30)
        {
            for (var i = 0; i < seconds; i++)
            {
                session.Run("seconds 1");
                var screen = session.Run("screen");
                // Matching "name (" after the indent keeps a name from matching a longer name that
                // starts with it.
                if (screen.Split('\n').Any(line => line.TrimStart().StartsWith(name + " (")))
                {
                    return screen;
                }
            }
            throw new Exception(name + " did not show within " + seconds + " s:\n" + session.Run("screen"));
        }

        // The lines of the first object of that name on the screen and of its children.
        public static string Node(string screen, string name)
        {
            var lines = screen.Split('\n');
            var i = Array.FindIndex(lines, l => l.TrimStart().StartsWith(name + " (", StringComparison.Ordinal));
            Assert.True(i >= 0, name + " not on the screen:\n" + screen);
            // Depth is the indent. The node runs on through the lines indented deeper: after "
            // Heart (" (2), the "    Counter (" (4) lines, up to the next line at 2 or less.
            var depth = lines[i].Length - lines[i].TrimStart().Length;
            var node = lines[i];
            for (var j = i + 1; j < lines.Length && lines[j].Length - lines[j].TrimStart().Length > depth; j++)
            {
                node += "\n" + lines[j];
            }
            return node;
        }

        // Runs the built player as its own process, as a person starts it, with these arguments and commands; hands back
        // what it printed once the process has ended (after quit, whatever threads the game left running).
        public static string Player(string arguments, string commands)
        {
            // The path is quoted so a base folder with spaces stays one argument.
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Welnevan.Player.dll") + "\" " + arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using (var player = Process.Start(info))
            {
                // Reading starts before the input is written, so a full output pipe cannot stall
                // the player while the test waits on it.
                var output = player.StandardOutput.ReadToEndAsync();
                player.StandardInput.Write(commands);
                // Closing the input ends the player's commands after the last one.
                player.StandardInput.Close();
                // 120000 ms is two minutes.
                var ended = player.WaitForExit(120000);
                if (!ended)
                {
                    // A hung player is killed before the assert fails, so it does not outlive the
                    // test.
                    player.Kill();
                }
                Assert.True(ended, "the player did not end");
                Assert.Equal(0, player.ExitCode);
                return output.Result;
            }
        }

        // Copies a folder with what it holds (e.g. the content the server stand-in serves, to change it).
        public static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Subfolders keep their place under the target; files already there are
                // overwritten.
                var target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        // A new temporary folder's path (not made yet).
        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "welnevan-test-" + Guid.NewGuid().ToString("N"));
        }

        // The game's background work of the last run may still write there: a few tries.
        public static void DeleteFolder(string folder)
        {
            for (var i = 0; Directory.Exists(folder); i++)
            {
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                    // The 21st failure is thrown, after 20 waits of 100 ms (about two seconds).
                    if (i == 20)
                    {
                        throw;
                    }
                    Thread.Sleep(100);
                }
            }
        }
    }

    // A temporary folder, made at once and removed at the end.
    public sealed class Folder : IDisposable
    {
        public Folder()
        {
            Path = Game.NewFolder();
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        public void Dispose()
        {
            Game.DeleteFolder(Path);
        }
    }
}
