using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welnevan.Controller;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.Game;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;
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
        // Ambulance (level 9 with its clown tutorial in EpisodeTests): the red line in front of it crashes, it drives out.
        [InlineData(30, "LevelStart", "FinishLevelComplitedScreen", "4")]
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
        // Train: the red line in front of the engine crashes, the train and its two wagons drive out along the rails.
        [InlineData(21, "LevelStart", "FinishLevelComplitedScreen", "0")]
        // Tram: as the train, with the tram's three wagons.
        [InlineData(22, "LevelStart", "FinishLevelComplitedScreen", "0")]
        // Chopper: the four red cars on the landing pad crash in two lines, then the chopper lands on it.
        [InlineData(23, "LevelStart", "FinishLevelComplitedScreen", "1 2")]
        // Colour, two columns of three: blue, orange, orange, blue, blue; the oranges crash beside the start's orange.
        [InlineData(27, "LevelStart", "FinishLevelComplitedScreen", "0 1 1 0 0")]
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

        // Level 21 with its engine on a right-top corner rail, facing up: its two wagons stand behind it, on the two
        // horizontal rails to its right.
        [Fact]
        public void AnEngineOnACornerRailHasItsWagonsBehindIt()
        {
            var data = Path.Combine(Path.GetTempPath(), "welnevan-corner-" + Guid.NewGuid().ToString("N"));
            var content = data + "-content";
            try
            {
                using (var session = ShopTests.OnTheMap(data, 21, content,
                    @"(\\""position\\"":\\""1_1\\"",\\""type\\"":\\""Target\\"",\\""objectId\\"":15,\\""direction\\"":)1,(\\""target\\"":)1",
                    "${1}4,${2}5"))
                {
                    PlayTests.Tap(session, PlayTests.Positions(session.Run("screen"), "Level_21").Single());
                    Game.Until(session, "LevelStart", 10);
                    session.Run("click ButtonPlay");
                    Game.Until(session, "arrow/Arrow.prefab");
                    session.Run("seconds 5");
                    var screen = session.Run("screen");
                    var engine = PlayTests.Positions(screen, "train/Train.prefab").Single();
                    var wagons = PlayTests.Positions(screen, "trainWagon/TrainWagon.prefab").OrderBy(p => p.Item1).ToList();
                    Assert.Equal(2, wagons.Count);
                    Assert.All(wagons, wagon => Assert.Equal(engine.Item2, wagon.Item2));
                    Assert.True(wagons[0].Item1 > engine.Item1, screen);
                }
            }
            finally
            {
                foreach (var folder in new[] { data, content })
                {
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }
                }
            }
        }

        // Level 3 (one blue sign) given the tutorial popup of level 2: behind the popup its board is laid at once, not
        // fallen in, and holds the one sign, as when it falls in.
        [Fact]
        public void ABoardLaidForATutorialPopupHoldsItsColourSignOnce()
        {
            var data = Path.Combine(Path.GetTempPath(), "welnevan-popup-" + Guid.NewGuid().ToString("N"));
            var content = data + "-content";
            try
            {
                using (var session = ShopTests.OnTheMap(data, 3, content, @"(""board"": )102", "${1}103"))
                {
                    PlayTests.Tap(session, PlayTests.Positions(session.Run("screen"), "Level_3").Single());
                    Game.Until(session, "LevelStart", 10);
                    session.Run("click ButtonPlay");
                    var screen = Game.Until(session, "TutorialScreen1(Clone)", 20);
                    Assert.Single(PlayTests.Positions(screen, "colorTarget/BlueTarget.prefab"));
                }
            }
            finally
            {
                foreach (var folder in new[] { data, content })
                {
                    if (Directory.Exists(folder))
                    {
                        Directory.Delete(folder, true);
                    }
                }
            }
        }

        // The complex level (15): three boards side by side, one blue sign on each. The game deals its cars in an order
        // that changes from run to run (it seeds them with the clock), so each tap is chosen as a player chooses it: the
        // next car read from the ribbon's colour frame on the screen, the board from the game's own model. When a
        // board's sign falls, the camera moves one screen width on to the next board, whose arrows then take the taps.
        [Fact]
        public void TheComplexLevelIsWonByTapsWhateverTheCarOrderBoardAfterBoard()
        {
            var data = Path.Combine(Path.GetTempPath(), "welnevan-target-" + Guid.NewGuid().ToString("N"));
            try
            {
                PlayerAt(data, 15);
                using (var session = Session.Start(dataPath: data))
                {
                    PlayTests.OpenLevelFromMap(session, 15);
                    var services = PlayTests.Services(session);
                    var game = (GameService)services.GameService;
                    var width = services.LayerService.GetDimensions().x;
                    Assert.Equal(3, game.Models.Count);

                    var boardsPlayed = new List<int>();
                    var screen = session.Run("screen");
                    // The level has 18 moves: enough for any car order when each car is placed as below.
                    // (When the last board's sign falls, the moves left run as the rush hour and the game ends.)
                    for (var taps = 0; taps < 18 && game.Model != null;)
                    {
                        var board = game.Models.IndexOf(game.Model);
                        if (game.Model.TargetController.IsComplete())
                        {
                            if (board == game.Models.Count - 1)
                            {
                                break;
                            }
                            // The next board is on its way.
                            session.Run("seconds 1");
                            screen = session.Run("screen");
                            continue;
                        }
                        if (!boardsPlayed.Contains(board))
                        {
                            boardsPlayed.Add(board);
                        }
                        // The camera shows the board in play: its arrows are the ones on the screen.
                        var camera = PlayTests.Positions(screen, "Main Camera").Single().Item1;
                        Assert.InRange(camera, board * width - 0.01f, board * width + 0.01f);
                        var arrows = PlayTests.Columns(screen).Where(a => Math.Abs(a.Item1 - camera) < width / 2).ToList();
                        Assert.Equal(game.Model.Dimension.x, arrows.Count);

                        var next = screen.Split('\n').Single(l => l.TrimStart().StartsWith("CarColorFrame (", StringComparison.Ordinal));
                        var color = (FieldColor)Enum.Parse(typeof(FieldColor), next.Substring(next.IndexOf('<') + 1).TrimEnd('>'));
                        PlayTests.Tap(session, arrows[ChooseColumn(game.Model, color)]);
                        taps++;
                        session.Run("seconds 4");
                        screen = session.Run("screen");
                    }

                    Assert.Equal(new List<int> { 0, 1, 2 }, boardsPlayed);
                    screen = Game.Until(session, "FinishLevelComplitedScreen", 90);
                    Assert.Contains("level 15 complete!", PlayTests.TextOf(screen, "Level").ToLowerInvariant());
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

        // The arrow a player taps for the next car: a car of the sign's kind goes up the sign's column (three of them in
        // a line there knock the sign down); a car of another kind goes where it makes the longest line of its kind, so
        // that kind crashes and leaves the board (the game deals only kinds that are on the board), best on a car of its
        // kind, where the next ones can follow it; a car with no line to make goes up the emptiest column, away from
        // the sign.
        private static int ChooseColumn(IBoardModel model, FieldColor car)
        {
            var sign = Enumerable.Range(0, model.Dimension.x)
                .First(x => Enumerable.Range(0, model.Dimension.y).Any(y => IsOfType(model, x, y, FIELDS.Target)));
            var signColor = Enumerable.Range(0, model.Dimension.y).Select(y => model.GetField(sign, y))
                .First(f => f != null && f.FieldType == FIELDS.Target).Color;
            if (car == signColor)
            {
                return sign;
            }
            return Enumerable.Range(0, model.Dimension.x)
                .Where(x => x != sign && Landing(model, x) >= 0)
                .OrderByDescending(x => LineAt(model, x, Landing(model, x), car))
                .ThenByDescending(x => IsCar(model, x, Landing(model, x) - 1, car))
                .ThenBy(x => Enumerable.Range(0, model.Dimension.y).Count(y => IsOfType(model, x, y, FIELDS.Car)))
                .ThenByDescending(x => Math.Abs(x - sign))
                .First();
        }

        // The row where a car tapped in at this column stops: it starts on the arrow tile and drives up while the tile
        // above is empty; -1 when the arrow tile is taken.
        internal static int Landing(IBoardModel model, int x)
        {
            var y = Enumerable.Range(0, model.Dimension.y).Where(r => model.ArrowModule.IsArrow(new Point(x, r))).DefaultIfEmpty(-1).Max();
            if (y < 0 || !model.IsTileEmpty(x, y))
            {
                return -1;
            }
            while (y > 0 && model.IsTileEmpty(x, y - 1))
            {
                y--;
            }
            return y;
        }

        // The longest line of cars of that colour through the tile, counting a car of that colour standing on it.
        internal static int LineAt(IBoardModel model, int x, int y, FieldColor color)
        {
            Func<int, int, int> run = (dx, dy) =>
            {
                var count = 0;
                for (int i = x + dx, j = y + dy; IsCar(model, i, j, color); i += dx, j += dy)
                {
                    count++;
                }
                return count;
            };
            return 1 + Math.Max(run(-1, 0) + run(1, 0), run(0, -1) + run(0, 1));
        }

        internal static bool IsCar(IBoardModel model, int x, int y, FieldColor color)
        {
            return IsOfType(model, x, y, FIELDS.Car) && model.GetField(x, y).Color == color;
        }

        private static bool IsOfType(IBoardModel model, int x, int y, FIELDS type)
        {
            var field = model.GetField(x, y);
            return field != null && field.FieldType == type;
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
