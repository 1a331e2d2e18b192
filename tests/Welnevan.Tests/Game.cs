using System;
using System.Linq;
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
    }
}
