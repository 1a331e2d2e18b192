using System;
using System.Linq;
using UnityEngine;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The first-time user experience (the tutorial of the second level) and the push service's tags.
    public class TutorialTests
    {
        private const string Arrow = "arrow/Arrow.prefab";
        private const string Hand = "tutorial/HelperHand.prefab";
        private const string Popup = "TutorialScreen1(Clone)";

        // A new player's second level opens with its tutorial popup; once it is closed the hand points at the one
        // arrow that takes a tap, the other arrows take none until that tap, then the board plays as usual.
        [Fact]
        public void ANewPlayersSecondLevelShowsItsTutorialThenOnlyTheArrowUnderTheHandTakesTheFirstTap()
        {
            using (var session = Session.Start())
            {
                var screen = PlayTests.StartLevelOne(session);
                Assert.DoesNotContain(Hand + " (", screen);
                PlayTests.Tap(session, PlayTests.Columns(screen).Last());
                Game.Until(session, "FinishLevelComplitedScreen");
                session.Run("click ButtonRetry");
                Game.Until(session, "LevelStart");
                session.Run("click ButtonPlay");

                screen = Game.Until(session, Popup, 20);
                Assert.StartsWith("Tap the arrow the hand points at", PlayTests.TextOf(screen, "DescriptionText"));
                Assert.Equal("Got it", PlayTests.TextOf(screen, "PlayText"));
                Assert.DoesNotContain(Hand + " (", screen);
                session.Run("click " + Popup + "/MainWindow/ButtonPlayAnim/ButtonPlay");
                session.Run("seconds 3");
                screen = session.Run("screen");
                Assert.DoesNotContain(Popup + " (", screen);

                // The hand and the blend's hole are on the third arrow.
                var arrows = PlayTests.Columns(screen);
                Assert.Equal(4, arrows.Count);
                Assert.Equal(new[] { arrows[2] }, PlayTests.Positions(screen, Hand));
                Assert.Equal(new[] { arrows[2] }, PlayTests.Positions(screen, "TutorialBlendHole"));
                // The hole masks the blend, which shows only outside of it.
                Assert.NotNull(GameObject.Find("TutorialBlendHole").GetComponent<SpriteMask>());
                Assert.Equal(SpriteMaskInteraction.VisibleOutsideMask, GameObject.Find("TutorialBlend").GetComponent<SpriteRenderer>().maskInteraction);
                var model = PlayTests.Services(session).GameService.Model;
                Assert.Equal(5, model.MovesLeftController.Count);

                // Another arrow: no car, no move spent, the hand stays.
                PlayTests.Tap(session, arrows[0]);
                session.Run("seconds 3");
                screen = session.Run("screen");
                Assert.Equal("5", PlayTests.TextOf(screen, "MovesLeftText_Child"));
                Assert.Equal(5, model.MovesLeftController.Count);
                Assert.Equal(new[] { arrows[2] }, PlayTests.Positions(screen, Hand));

                // The arrow under the hand: a car drives in, the hand and the blend go.
                var cars = Cars(screen);
                PlayTests.Tap(session, arrows[2]);
                session.Run("seconds 3");
                screen = session.Run("screen");
                Assert.Equal("4", PlayTests.TextOf(screen, "MovesLeftText_Child"));
                Assert.Equal(cars + 1, Cars(screen));
                Assert.DoesNotContain(Hand + " (", screen);
                Assert.DoesNotContain("TutorialBlend (", screen);

                // The tutorial is over: the other arrows take taps.
                PlayTests.Tap(session, arrows[1]);
                session.Run("seconds 3");
                screen = session.Run("screen");
                Assert.Equal("3", PlayTests.TextOf(screen, "MovesLeftText_Child"));
                Assert.Equal(cars + 2, Cars(screen));
            }
        }

        // The push service starts with the game and tags the player with the level, coins and lives of the game
        // state, then follows them: the level's start spends a life, its win gives it back and opens the next level.
        // Boosters still locked send no tag.
        [Fact]
        public void ThePushServiceTagsTheNewPlayersLevelCoinsAndLivesAndFollowsThemThroughAWonLevel()
        {
            using (var session = Session.Start())
            {
                Assert.Contains("[OneSignal stand-in] StartInit", session.StartOutput);
                Assert.Contains("[OneSignal stand-in] EndInit", session.StartOutput);
                var log = LogUntil(session, "RodoScreen");
                Assert.Contains("SendTag Level=1\n", log);
                Assert.Contains("SendTag Coin=500\n", log);
                Assert.Contains("SendTag Life=5\n", log);
                Assert.DoesNotContain("Boost=", log);

                session.Run("click ButtonOk");
                log = LogUntil(session, Arrow) + session.Run("seconds 5");
                Assert.Contains("SendTag Life=4\n", log);
                Assert.DoesNotContain("SendTag Level=", log);

                PlayTests.Tap(session, PlayTests.Columns(session.Run("screen")).Last());
                log = LogUntil(session, "FinishLevelComplitedScreen");
                Assert.Contains("SendTag Level=2\n", log);
                Assert.Contains("SendTag Life=5\n", log);
            }
        }

        // The cars on the board.
        private static int Cars(string screen)
        {
            return new[] { "red/red.prefab", "blue/blue.prefab" }.Sum(car => PlayTests.Positions(screen, car).Count);
        }

        // Runs a second at a time until the screen shows the object named; returns what the game logged meanwhile.
        private static string LogUntil(Session session, string name, int seconds = 30)
        {
            var log = "";
            for (var i = 0; i < seconds; i++)
            {
                log += session.Run("seconds 1");
                var screen = session.Run("screen");
                if (screen.Split('\n').Any(line => line.TrimStart().StartsWith(name + " (", StringComparison.Ordinal)))
                {
                    return log.Replace("\r", "");
                }
            }
            throw new Exception(name + " did not show within " + seconds + " s:\n" + session.Run("screen"));
        }
    }
}
