using System;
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
                if (screen.Split('\n').Any(line => line.TrimStart().StartsWith(name + " (")))
                {
                    return screen;
                }
            }
            throw new Exception(name + " did not show within " + seconds + " s:\n" + session.Run("screen"));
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
                    if (i == 20)
                    {
                        throw;
                    }
                    Thread.Sleep(100);
                }
            }
        }
    }
}
