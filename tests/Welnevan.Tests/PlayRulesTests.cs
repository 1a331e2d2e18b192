using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The rules play rests on, seen in the game's own board model while the level is played by taps.
    public class PlayRulesTests
    {
        [Fact]
        public void EachTapDrivesACarInUntilItIsBlockedAndSpendsAMoveAndTheMovesEndTheLevel()
        {
            using (var session = Session.Start())
            {
                // Level 2: four columns under a row of blockers, two red and two blue cars at the top; no objective, five moves.
                var screen = PlayTests.StartLevelOne(session);
                // Level one has three arrows, so index 2 is its last column; that tap wins it, as
                // in StartLevelThree.
                PlayTests.Tap(session, PlayTests.Columns(screen)[2]);
                Game.Until(session, "FinishLevelComplitedScreen");
                // On the win screen, ButtonRetry leads on to the next level's start popup, not
                // back into the won level.
                session.Run("click ButtonRetry");
                Game.Until(session, "LevelStart");
                session.Run("click ButtonPlay");
                // Only the arrows' positions are read from this screen, so it can be taken before
                // the cars have fallen in.
                screen = Game.Until(session, "arrow/Arrow.prefab");
                session.Run("seconds 5");
                // The tutorial hand only lets the third column's arrow take the first tap, which
                // is why the first tap below is arrows[2].
                PlayTests.CloseTutorialPopup(session);
                var arrows = PlayTests.Columns(screen);
                var model = PlayTests.Services(session).GameService.Model;
                // Row 0 is the top row. Five rows of four: blockers, then the two cars on each
                // side of the empty third column.
                Assert.Equal("####/rb.b/r.../..../....", Board(model));
                Assert.Equal(5, model.MovesLeftController.Count);

                // The seeds give red, red, blue, blue, red; each car drives up its column to the car or blocker above it.
                PlayTests.Tap(session, arrows[2]);
                // Three seconds lets the car finish its drive before the model is read.
                session.Run("seconds 3");
                // The red car stops under the blocker in column 2, and the five moves drop to
                // four.
                Assert.Equal("####/rbrb/r.../..../....", Board(model));
                Assert.Equal(4, model.MovesLeftController.Count);
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                // Column 2 now holds red, red, blue from the top. Row 2 reads r . r ., so no three
                // of a kind touch.
                Assert.Equal("####/rbrb/r.r./..b./....", Board(model));
                PlayTests.Tap(session, arrows[1]);
                session.Run("seconds 3");
                // The blue car stops under the blue in row 1. Row 2 becomes r b r ., and four
                // moves are spent.
                Assert.Equal("####/rbrb/rbr./..b./....", Board(model));
                Assert.Equal(1, model.MovesLeftController.Count);
                // With one move left, a level without an objective is not yet complete, and no
                // line has scored.
                Assert.False(model.TargetController.IsComplete());
                Assert.Equal(0, model.ScoreController.Score);

                // The last move: no line of three anywhere, and a level without objective is won when its moves are played.
                PlayTests.Tap(session, arrows[3]);
                session.Run("seconds 1");
                // Row 2 reads r b r r. It has three reds, but they are not side by side, so
                // nothing crashes and the score stays 0.
                Assert.Equal("####/rbrb/rbrr/..b./....", Board(model));
                Assert.Equal(0, model.MovesLeftController.Count);
                // The target counts as complete once the moves reach 0, even with no line made.
                Assert.True(model.TargetController.IsComplete());
                Game.Until(session, "FinishLevelComplitedScreen");
            }
        }

        [Fact]
        public void ALineOfThreeCarsOfAKindCrashesScoresAndKnocksDownTheSignBesideIt()
        {
            using (var session = Session.Start())
            {
                // Level 3: a blue sign in the middle of the top row of blockers, only blue cars, six moves, one sign to knock down.
                var screen = PlayTests.StartLevelThree(session);
                var arrows = PlayTests.Columns(screen);
                var model = PlayTests.Services(session).GameService.Model;
                // 'T' is the sign, the first letter of its field type. It stands in the top row,
                // over the middle column.
                Assert.Equal("##T##/...../...../...../.....", Board(model));
                // The level has one sign to knock down and none down yet.
                Assert.Equal(0, model.TargetController.Progress.Current);
                Assert.Equal(1, model.TargetController.Progress.Total);

                // Two blue cars under the sign: a sign is not a car, so no line yet.
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                // The first car stops under the sign and the second under the first, in rows 1 and
                // 2.
                Assert.Equal("##T##/..b../..b../...../.....", Board(model));
                Assert.False(model.TargetController.IsComplete());
                Assert.Equal(4, model.MovesLeftController.Count);

                // The third makes a line of three: the cars crash and leave (60), the sign beside the line falls (100).
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 2");
                // Both the cars and the sign leave the board. The sign's place reads '.' because
                // its field is now null.
                Assert.Equal("##.##/...../...../...../.....", Board(model));
                Assert.Equal(1, model.TargetController.Progress.Current);
                Assert.True(model.TargetController.IsComplete());
                // 60 for the line of three plus 100 for the sign gives 160.
                Assert.Equal(160, model.ScoreController.Score);
                // 6 moves minus the 3 taps leaves 3. A line of three adds no moves.
                Assert.Equal(3, model.MovesLeftController.Count);
            }
        }

        [Fact]
        public void ALineOfFiveAddsMovesAndALineOfFourBringsTheJokerThatTakesTheColourBesideIt()
        {
            // The folder is named before any session creates it; the finally block removes it even
            // when an assertion fails.
            var data = NewDataFolder();
            try
            {
                // Levels 1 to 23 are saved as won, so this session opens on the map with level 24
                // playable.
                PlayTests.WinLevelsBefore(data, 24);
                using (var session = Session.Start(dataPath: data))
                {
                    // Level 24: blue cars on both sides of a gap under the blockers, a red one at the end; only blue cars come.
                    var screen = PlayTests.OpenLevelFromMap(session, 24);
                    var arrows = PlayTests.Columns(screen);
                    var model = PlayTests.Services(session).GameService.Model;
                    Assert.Equal("######/bb.bbr/.....b/....../......", Board(model));
                    Assert.Equal(6, model.MovesLeftController.Count);

                    // The blue car in the gap makes a line of five: it crashes for 200 and gives the five-hit bonus of three moves.
                    PlayTests.Tap(session, arrows[2]);
                    session.Run("seconds 3");
                    // Only the five blues go. The red in column 5 and the blue under it stay.
                    Assert.Equal("######/.....r/.....b/....../......", Board(model));
                    Assert.Equal(200, model.ScoreController.Score);
                    // 6 moves, minus the tap, plus the bonus of 3, gives 8.
                    Assert.Equal(6 - 1 + 3, model.MovesLeftController.Count);
                    // The HUD shows the same count as the model.
                    Assert.Equal("8", PlayTests.TextOf(session.Run("screen"), "MovesLeftText_Child"));

                    // Three blue cars with a gap, then the fourth in the gap: a line of four crashes for 120, no moves added,
                    // and the next car is the joker, shown on the ribbon.
                    foreach (var column in new[] { 0, 1, 3 })
                    {
                        PlayTests.Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    // Row 1 reads b b . b . r: two gaps, so there is no line yet.
                    Assert.Equal("######/bb.b.r/.....b/....../......", Board(model));
                    Assert.Equal(BoostType.NONE, model.ColorController.Get().type);
                    // Filling the gap makes b b b b in columns 0 to 3, a line of four.
                    PlayTests.Tap(session, arrows[2]);
                    session.Run("seconds 3");
                    Assert.Equal("######/.....r/.....b/....../......", Board(model));
                    // 200 earlier plus 120 for the line of four gives 320.
                    Assert.Equal(320, model.ScoreController.Score);
                    // 8 moves minus the four taps since leaves 4, with nothing added for a four.
                    Assert.Equal(4, model.MovesLeftController.Count);
                    Assert.Equal("4", PlayTests.TextOf(session.Run("screen"), "MovesLeftText_Child"));
                    // The next car is the one with boost type REWIND; before the line of four it
                    // had none.
                    Assert.Equal(BoostType.REWIND, model.ColorController.Get().type);
                    Assert.Equal("jokerRainbow/jokerRainbow.prefab", model.ColorController.Get().Asset);
                    Assert.Equal("Joker_Ribbon", RibbonBonusCar());

                    // The joker drives in beside the red car and turns red; then blue cars come again.
                    PlayTests.Tap(session, arrows[4]);
                    session.Run("seconds 3");
                    Assert.Equal("######/....rr/.....b/....../......", Board(model));
                    // GetField takes (x, y): column 4 of row 1 is the joker, now with the red
                    // asset.
                    Assert.Equal("red/red.prefab", model.GetField(4, 1).Asset);
                    Assert.Equal(3, model.MovesLeftController.Count);
                    // After the joker, the next car is blue again.
                    Assert.Equal("blue/blue.prefab", model.ColorController.Get().Asset);
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void ACarWithNothingAboveDrivesOffTheBoardForRunPoints()
        {
            var data = NewDataFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 25);
                using (var session = Session.Start(dataPath: data))
                {
                    // Level 25: three columns, the middle one open to the top; three moves, no objective.
                    var screen = PlayTests.OpenLevelFromMap(session, 25);
                    var arrows = PlayTests.Columns(screen);
                    var model = PlayTests.Services(session).GameService.Model;
                    // The middle column has no blocker in row 0, so a car in it is never stopped.
                    Assert.Equal("#.#/.../...", Board(model));

                    // Nothing stops the car in the middle column: it drives off the board, is gone from it and scores 10.
                    PlayTests.Tap(session, arrows[1]);
                    session.Run("seconds 3");
                    // The board reads the same before and after this tap, because the car has
                    // left.
                    Assert.Equal("#.#/.../...", Board(model));
                    Assert.DoesNotContain(model.GameFields, field => field.FieldType == FIELDS.Car);
                    Assert.Empty(PlayTests.Positions(session.Run("screen"), "blue/blue.prefab"));
                    // A car that drives off scores 10, and the tap still spends a move, 3 down to
                    // 2.
                    Assert.Equal(10, model.ScoreController.Score);
                    Assert.Equal(2, model.MovesLeftController.Count);

                    // A blocker above stops the next one; the third drives off again.
                    PlayTests.Tap(session, arrows[0]);
                    session.Run("seconds 3");
                    Assert.Equal("#.#/b../...", Board(model));
                    // A car stopped by a blocker scores nothing.
                    Assert.Equal(10, model.ScoreController.Score);
                    PlayTests.Tap(session, arrows[1]);
                    session.Run("seconds 1");
                    Assert.Equal("#.#/b../...", Board(model));
                    // The one blue car left on screen is the one in column 0.
                    Assert.Single(PlayTests.Positions(session.Run("screen"), "blue/blue.prefab"));
                    // 10 plus 10 for the second car that drives off gives 20.
                    Assert.Equal(20, model.ScoreController.Score);

                    // The moves are played: a level without objective is won.
                    Assert.Equal(0, model.MovesLeftController.Count);
                    Game.Until(session, "FinishLevelComplitedScreen");
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void OutOfMovesWithTheTargetUnmetTheContinueBoughtWithCoinsAddsMovesAndTheLevelGoesOn()
        {
            var data = NewDataFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 26);
                using (var session = Session.Start(dataPath: data))
                {
                    // Level 26: a blue sign over the middle column, only two moves.
                    var screen = PlayTests.OpenLevelFromMap(session, 26);
                    var arrows = PlayTests.Columns(screen);
                    var services = PlayTests.Services(session);
                    var model = services.GameService.Model;
                    Assert.Equal("##T##/...../...../...../.....", Board(model));
                    Assert.Equal(2, model.MovesLeftController.Count);
                    // The saved state starts with 500 coins. The price and the remainder below are
                    // checked against this.
                    Assert.Equal(500, services.GameStateService.GameState.stats.coins);

                    PlayTests.Tap(session, arrows[0]);
                    session.Run("seconds 3");
                    // Columns 0 and 4 are not under the sign, so both moves go without a line.
                    PlayTests.Tap(session, arrows[4]);
                    // Past the free-moves levels, a player who may watch ads is offered the continue for an ad or for coins.
                    screen = Game.Until(session, ContinuePopup);
                    Assert.Equal(0, model.MovesLeftController.Count);
                    Assert.False(model.TargetController.IsComplete());
                    // Cut from the popup's own line, so TextOf finds the popup's Level and Counter
                    // and not the HUD's earlier ones.
                    var popup = screen.Substring(screen.IndexOf(ContinuePopup + " (", StringComparison.Ordinal));
                    Assert.Equal("Out of moves!", PlayTests.TextOf(popup, "Level"));
                    Assert.Equal("500", PlayTests.TextOf(popup, "Counter"));
                    Assert.Equal("90", PlayTests.TextOf(popup, "Price"));
                    // The moves offered are shown as "+5" on a Counter line of its own.
                    Assert.Contains("Counter (0, 0) \"+5\"", popup);

                    // Bought with coins: the first continue pack's 90 coins are paid, five moves are added, the board takes taps.
                    session.Run("click ButtonBuyAnim/ButtonBuy");
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.DoesNotContain(ContinuePopup + " (", screen);
                    Assert.Equal(5, model.MovesLeftController.Count);
                    Assert.Equal("5", PlayTests.TextOf(screen, "MovesLeftText_Child"));
                    // 500 coins minus the 90-coin price leaves 410.
                    Assert.Equal(410, services.GameStateService.GameState.stats.coins);
                    // PaidIndex moves past the first pack, so a second continue is read from the
                    // next one.
                    Assert.Equal(1, model.ContinuesController.PaidIndex);

                    // Three blue cars under the sign knock it down: the level is won with the moves bought.
                    foreach (var column in new[] { 2, 2, 2 })
                    {
                        PlayTests.Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    Assert.True(model.TargetController.IsComplete());
                    // This wait passes 60 where the others pass 10 or nothing.
                    Game.Until(session, "FinishLevelComplitedScreen", 60);
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        /// <summary>
        /// The continue popup that offers an ad as well as coins, unlike "Pay2ContinueScr" in the
        /// level-3 test.
        /// </summary>
        private const string ContinuePopup = "Pay2ContinueAdsScr";

        // The sprite of the bonus car on the ribbon that shows the next car.
        private static string RibbonBonusCar()
        {
            // GameObject.Find only returns active objects, so the assertion below also checks that
            // the bonus car is shown.
            var image = GameObject.Find("RibbonMask/CarInFrame_Bonus/Img");
            Assert.NotNull(image);
            var sprite = image.GetComponent<Image>().sprite;
            // A null sprite gives null rather than throwing.
            return sprite == null ? null : sprite.name;
        }

        private static string NewDataFolder()
        {
            // Guid "N" gives 32 hex digits, so each test gets its own saved state.
            return Path.Combine(Path.GetTempPath(), "welnevan-rules-" + Guid.NewGuid().ToString("N"));
        }

        // The board row by row from the top, rows split by '/': # blocker, T target sign, a car by its colour's initial in small, '.' empty.
        private static string Board(IBoardModel model)
        {
            var text = new StringBuilder();
            for (var y = 0; y < model.Dimension.y; y++)
            {
                // '/' goes before every row but the first, so five rows give four separators.
                if (y > 0)
                {
                    text.Append('/');
                }
                for (var x = 0; x < model.Dimension.x; x++)
                {
                    var field = model.GetField(x, y);
                    // A null field is an empty place.
                    if (field == null)
                    {
                        text.Append('.');
                    }
                    else if (field.FieldType == FIELDS.Car)
                    {
                        text.Append(char.ToLowerInvariant(field.Color.ToString()[0]));
                    }
                    else
                    {
                        // The blocker maps to '#'. Other types map to the first letter of their
                        // enum name, such as 'T' for the sign.
                        text.Append(field.FieldType == FIELDS.Blocker ? '#' : field.FieldType.ToString()[0]);
                    }
                }
            }
            return text.ToString();
        }
    }
}
