using System;
using System.IO;
using System.Linq;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // Each kind of level target played to a win by taps: a returning player at that level taps its node on the map,
    // plays from the level-start popup, taps the arrow tiles (the cars' order is fixed by the level's seed) and
    // sees the win popup.
    public class TargetTests
    {
        // level, its start popup, its win popup, the arrow tiles tapped (from left to right, 0 the leftmost)
        [Theory]
        // Colour: three blue cars in the blue sign's column crash beside it.
        [InlineData(3, "LevelStart", "FinishLevelComplitedScreen", "2 2 2")]
        // Bin: an orange and a blue line crash beside the two bins.
        [InlineData(7, "LevelStart", "FinishLevelComplitedScreen", "0 4 0 4")]
        // Ambulance: the red line in front of it crashes and the ambulance drives out.
        [InlineData(9, "LevelStart", "FinishLevelComplitedScreen", "0")]
        // Tire: two tire stacks of two hits each.
        [InlineData(10, "LevelStart", "FinishLevelComplitedScreen", "5 0 5 0 0 0 0 5 5 5")]
        // Snow: four snowy tiles under the blocker row, cleared by the lines crashed on them.
        [InlineData(11, "LevelStart", "FinishLevelComplitedScreen", "0 1 2 3 3 3")]
        // Balloon: one balloon of three hits between the two start cars.
        [InlineData(13, "LevelStart", "FinishLevelComplitedScreen", "3 1 0 3 3 0 1 3 3 3 1")]
        // Grass: two lines of three crash down the two grass columns and spread it to four tiles.
        [InlineData(14, "LevelStart", "FinishLevelComplitedScreen", "0 0 0 1 1 1")]
        // Wreck (a hard level): four lines crash below the wreck, one hit each.
        [InlineData(16, "LevelStartHard", "FinishLevelComplitedHardScreen", "4 0 0 4 2 2 2 2 2 2 2 2 2 2 2 2")]
        public void TheLevelOfEachTargetIsWonByTaps(int level, string startPopup, string winPopup, string taps)
        {
            var data = Path.Combine(Path.GetTempPath(), "welnevan-target-" + Guid.NewGuid().ToString("N"));
            try
            {
                PlayerAt(data, level);
                using (var session = Session.Start(dataPath: data))
                {
                    var screen = Game.Until(session, "MapView");
                    session.Run("seconds 2");
                    screen = session.Run("screen");
                    PlayTests.Tap(session, PlayTests.Positions(screen, "Level_" + level).Single());
                    screen = Game.Until(session, startPopup, 10);
                    // "Level 3", "Hard level 16"
                    Assert.EndsWith("level " + level, PlayTests.TextOf(screen, "Level").ToLowerInvariant());

                    session.Run("click ButtonPlay");
                    Game.Until(session, "arrow/Arrow.prefab");
                    // The board shows, then the cars fall in: wait until the game takes taps.
                    session.Run("seconds 5");
                    var arrows = PlayTests.Columns(session.Run("screen"));
                    foreach (var column in taps.Split(' ').Select(int.Parse))
                    {
                        PlayTests.Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }

                    // The target is met: the moves left run as the rush hour, then the win popup.
                    screen = Game.Until(session, winPopup, 90);
                    Assert.Contains("level " + level + " complete!", PlayTests.TextOf(screen, "Level").ToLowerInvariant());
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

        // A player who has won every level below this one (the game's own LevelService and GameStateService keep
        // it) and accepted the consent; the data folder then holds what the next start reads.
        private static void PlayerAt(string dataPath, int level)
        {
            using (var session = Session.Start(dataPath: dataPath))
            {
                Game.Until(session, "RodoScreen");
                var services = ((CarController)session.StartComponent).Services;
                for (var won = 1; won < level; won++)
                {
                    services.LevelService.LevelWon(won, 1000, 1f);
                }
                services.GameStateService.Save();
                session.Run("click ButtonOk");
                session.Run("seconds 2");
                Assert.Equal(level, services.GameStateService.Level);
            }
        }
    }
}
