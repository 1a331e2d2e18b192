using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // What the settings' content gives a player: a board for every node of the two maps down to the last, and texts.
    public class ContentTests
    {
        // A player at level 40 wins it by taps (three blue cars under its blue sign); Next goes back to the map,
        // which opens no further level: the last node stays the player's, open, with the avatar on it.
        [Fact]
        public void TheLastLevelOfTheMapsIsWonByTapsAndTheMapStaysOnIt()
        {
            // The folder is deleted in the finally block even when an assert fails.
            var data = Game.NewFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 40);
                using (var session = Session.Start(dataPath: data))
                {
                    var services = PlayTests.Services(session);
                    var screen = PlayTests.OpenLevelFromMap(session, 40);
                    var arrows = PlayTests.Columns(screen);
                    // Three taps on column 3, three seconds apart, win level 40.
                    foreach (var column in new[] { 3, 3, 3 })
                    {
                        PlayTests.Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    screen = Game.Until(session, "FinishLevelComplitedScreen", 90);
                    Assert.Equal("Level 40 complete!", PlayTests.TextOf(screen, "Level"));

                    session.Run("click ButtonRetry");
                    Game.Until(session, "Level_40");
                    session.Run("seconds 5");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("LevelStart (", screen);
                    // No node beyond the last level is shown.
                    Assert.DoesNotContain("Level_41 (", screen);
                    Assert.True(PlayTests.IsOpen(screen, "Level_40"));
                    Assert.Contains("PlayerMapAvatar", Game.Node(screen, "Level_40"));
                    // Progress has moved on to 41, but the level the map shows stays 40.
                    Assert.Equal(41, services.GameStateService.GameState.playerProgress.Level);
                    Assert.Equal(40, services.GameStateService.Level);
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        // Reaching level 13 on the map unlocks the daily spin: its tutorial speaks plain English, not its text keys.
        [Fact]
        public void TheSpinsUnlockTutorialShowsItsTexts()
        {
            var data = Game.NewFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 12);
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "Level_12");
                    session.Run("seconds 2");
                    // Level 12 is won directly, without playing it, to reach level 13 on the map.
                    PlayTests.Services(session).LevelService.LevelWon(12, 1000, 1f);
                    session.Run("seconds 3");
                    var screen = session.Run("screen");
                    Assert.Equal("Got it", PlayTests.TextOf(screen, "EmptyPlayText"));
                    Assert.StartsWith("The daily spin is open!", PlayTests.TextOf(screen, "BigDescriptionText"));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }
    }
}
