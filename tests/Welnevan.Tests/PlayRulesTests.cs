using System.Text;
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
                PlayTests.Tap(session, PlayTests.Columns(screen)[2]);
                Game.Until(session, "FinishLevelComplitedScreen");
                session.Run("click ButtonRetry");
                Game.Until(session, "LevelStart");
                session.Run("click ButtonPlay");
                screen = Game.Until(session, "arrow/Arrow.prefab");
                session.Run("seconds 5");
                var arrows = PlayTests.Columns(screen);
                var model = PlayTests.Services(session).GameService.Model;
                Assert.Equal("####/rb.b/r.../..../....", Board(model));
                Assert.Equal(5, model.MovesLeftController.Count);

                // The seeds give red, red, blue, blue, red; each car drives up its column to the car or blocker above it.
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                Assert.Equal("####/rbrb/r.../..../....", Board(model));
                Assert.Equal(4, model.MovesLeftController.Count);
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                Assert.Equal("####/rbrb/r.r./..b./....", Board(model));
                PlayTests.Tap(session, arrows[1]);
                session.Run("seconds 3");
                Assert.Equal("####/rbrb/rbr./..b./....", Board(model));
                Assert.Equal(1, model.MovesLeftController.Count);
                Assert.False(model.TargetController.IsComplete());
                Assert.Equal(0, model.ScoreController.Score);

                // The last move: no line of three anywhere, and a level without objective is won when its moves are played.
                PlayTests.Tap(session, arrows[3]);
                session.Run("seconds 1");
                Assert.Equal("####/rbrb/rbrr/..b./....", Board(model));
                Assert.Equal(0, model.MovesLeftController.Count);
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
                Assert.Equal("##T##/...../...../...../.....", Board(model));
                Assert.Equal(0, model.TargetController.Progress.Current);
                Assert.Equal(1, model.TargetController.Progress.Total);

                // Two blue cars under the sign: a sign is not a car, so no line yet.
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                Assert.Equal("##T##/..b../..b../...../.....", Board(model));
                Assert.False(model.TargetController.IsComplete());
                Assert.Equal(4, model.MovesLeftController.Count);

                // The third makes a line of three: the cars crash and leave (60), the sign beside the line falls (100).
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 2");
                Assert.Equal("##.##/...../...../...../.....", Board(model));
                Assert.Equal(1, model.TargetController.Progress.Current);
                Assert.True(model.TargetController.IsComplete());
                Assert.Equal(160, model.ScoreController.Score);
                Assert.Equal(3, model.MovesLeftController.Count);
            }
        }

        // The board row by row from the top, rows split by '/': # blocker, T target sign, a car by its colour's initial in small, '.' empty.
        private static string Board(IBoardModel model)
        {
            var text = new StringBuilder();
            for (var y = 0; y < model.Dimension.y; y++)
            {
                if (y > 0)
                {
                    text.Append('/');
                }
                for (var x = 0; x < model.Dimension.x; x++)
                {
                    var field = model.GetField(x, y);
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
                        text.Append(field.FieldType == FIELDS.Blocker ? '#' : field.FieldType.ToString()[0]);
                    }
                }
            }
            return text.ToString();
        }
    }
}
