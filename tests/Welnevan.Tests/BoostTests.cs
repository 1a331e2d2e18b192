using System;
using System.IO;
using System.Linq;
using Welnevan.Model;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // Boosters as the player meets them: the boost panel under the board (ButtonA police, ButtonB clown, ButtonC joker),
    // the buy-boost offer when one has run out, the unlock popup on the map and the first level's booster tutorial.
    public class BoostTests
    {
        private const string Arrow = "arrow/Arrow.prefab";

        // A booster tapped on the panel, then an arrow: the police car drives up that line and clears it.
        [Fact]
        public void APoliceCarChosenOnThePanelClearsTheLineOfTheTappedArrowAndOneIsSpent()
        {
            using (var data = new Folder())
            {
                // PlayerAt runs its own session to write the save; this session starts from it.
                PlayerAt(data.Path, 13, police: 3, coins: 500);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var screen = PlayTests.OpenLevelFromMap(session, 13);
                    Assert.Equal("3", Counter(screen, "ButtonA"));
                    var arrows = PlayTests.Columns(screen);
                    // Level 13: a blue car stands at the top of the leftmost line.
                    Assert.Contains(PlayTests.Positions(screen, "blue/blue.prefab"), p => Math.Abs(p.Item1 - arrows[0].Item1) < 0.01f);

                    session.Run("click ButtonA");
                    session.Run("seconds 1");
                    PlayTests.Tap(session, arrows[0]);
                    // The frames' output is joined to the screen so the assert sees the police car
                    // while it drives, before it leaves.
                    screen = session.Run("frames 10") + session.Run("screen");
                    Assert.Contains("policeCar/policeCar.prefab (", screen);
                    // Four seconds lets the car finish its run; after that it is gone from the
                    // screen.
                    session.Run("seconds 4");
                    screen = session.Run("screen");

                    // No blue car anywhere, not just on the leftmost line.
                    Assert.Empty(PlayTests.Positions(screen, "blue/blue.prefab"));
                    Assert.DoesNotContain("policeCar/policeCar.prefab (", screen);
                    // Both the button and the saved state drop by one, 3 to 2.
                    Assert.Equal("2", Counter(screen, "ButtonA"));
                    Assert.Equal(2, PlayTests.Services(session).GameStateService.GameState.boosts.GetBoostCount(BoostType.POLICE));
                }
            }
        }

        // The booster's branches: a second tap on the chosen booster puts it back unspent (the next tap drives a
        // plain car); the clown stops below a car and clears it; the joker takes the colour of the car beside it.
        [Fact]
        public void AChosenBoosterTappedAgainIsPutBackAndTheClownAndJokerActWhereTheyStop()
        {
            using (var data = new Folder())
            {
                PlayerAt(data.Path, 13, police: 3, clean: 3, rewind: 3, coins: 500);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var services = PlayTests.Services(session);
                    var screen = PlayTests.OpenLevelFromMap(session, 13);
                    var arrows = PlayTests.Columns(screen);

                    session.Run("click ButtonA");
                    session.Run("seconds 1");
                    // The second click puts the police car back before any tap, so the next tap is
                    // a plain move.
                    session.Run("click ButtonA");
                    session.Run("seconds 1");
                    PlayTests.Tap(session, arrows[2]);
                    screen = session.Run("frames 10") + session.Run("screen");
                    Assert.DoesNotContain("policeCar/policeCar.prefab (", screen);
                    session.Run("seconds 3");
                    // Still 3: putting the booster back spends nothing.
                    Assert.Equal(3, services.GameStateService.GameState.boosts.GetBoostCount(BoostType.POLICE));

                    // Level 13: a blue car tops the leftmost line, a red one the rightmost.
                    session.Run("click ButtonB");
                    session.Run("seconds 1");
                    PlayTests.Tap(session, arrows[0]);
                    session.Run("seconds 4");
                    screen = session.Run("screen");
                    // Only the leftmost line is checked; blue cars elsewhere may remain.
                    Assert.DoesNotContain(PlayTests.Positions(screen, "blue/blue.prefab"), p => Math.Abs(p.Item1 - arrows[0].Item1) < 0.01f);
                    Assert.DoesNotContain("clown/clown.prefab (", screen);
                    Assert.Equal("2", Counter(screen, "ButtonB"));

                    session.Run("click ButtonC");
                    session.Run("seconds 1");
                    PlayTests.Tap(session, arrows[4]);
                    session.Run("seconds 4");
                    screen = session.Run("screen");
                    // Exactly two red cars stay on the rightmost line once the joker has acted and
                    // gone.
                    Assert.Equal(2, PlayTests.Positions(screen, "red/red.prefab").Count(p => Math.Abs(p.Item1 - arrows[4].Item1) < 0.01f));
                    Assert.DoesNotContain("jokerRainbow/jokerRainbow.prefab (", screen);
                    Assert.Equal("2", Counter(screen, "ButtonC"));
                }
            }
        }

        // With no police car left its button offers the pack (3 for 240 coins); buying it takes the coins.
        [Fact]
        public void AnEmptyBoosterOffersItsPackAndBuyingItTakesTheCoins()
        {
            using (var data = new Folder())
            {
                PlayerAt(data.Path, 13, police: 0, coins: 500);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var services = PlayTests.Services(session);
                    var screen = PlayTests.OpenLevelFromMap(session, 13);
                    Assert.Equal("", Counter(screen, "ButtonA"));

                    // With none left, the click opens the offer instead of choosing the booster.
                    session.Run("click ButtonA");
                    screen = Game.Until(session, "BuyBoostScreen", 5);
                    Assert.Equal("Police car", Under(screen, "BuyBoostScreen", "Title"));
                    Assert.Equal("240", Under(screen, "ButtonBuy", "Counter"));

                    session.Run("click BuyBoostSlot");
                    screen = Game.Until(session, "ConfirmScreen", 5);
                    // 500 - 240 = 260 coins left.
                    Assert.Equal(260, services.GameStateService.GameState.stats.coins);
                    Assert.Equal(3, services.GameStateService.GameState.boosts.GetBoostCount(BoostType.POLICE));
                    // The button already shows the bought pack while the confirm popup is open.
                    Assert.Equal("3", Counter(screen, "ButtonA"));
                    session.Run("click ButtonOk");
                    session.Run("seconds 2");
                    Assert.DoesNotContain("ConfirmScreen (", session.Run("screen"));
                }
            }
        }

        // Too few coins: the pack's buy opens the shop instead, nothing is taken; closing the shop brings the offer back.
        [Fact]
        public void WithTooFewCoinsTheBuyOpensTheShopAndClosingItBringsTheOfferBack()
        {
            using (var data = new Folder())
            {
                // 100 coins is under the 240 price.
                PlayerAt(data.Path, 13, police: 0, coins: 100);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var services = PlayTests.Services(session);
                    PlayTests.OpenLevelFromMap(session, 13);
                    session.Run("click ButtonA");
                    Game.Until(session, "BuyBoostScreen", 5);
                    session.Run("click BuyBoostSlot");
                    var screen = Game.Until(session, "OldPaymentsScreen", 5);
                    Assert.DoesNotContain("ConfirmScreen (", screen);
                    Assert.Equal(100, services.GameStateService.GameState.stats.coins);
                    Assert.Equal(0, services.GameStateService.GameState.boosts.GetBoostCount(BoostType.POLICE));

                    // The full path picks the shop's own close button.
                    session.Run("click OldPaymentsScreen/MainWindow/ButtonCloseAnim/ButtonClose");
                    screen = Game.Until(session, "BuyBoostScreen", 5);
                    Assert.DoesNotContain("OldPaymentsScreen (", screen);
                    Assert.Equal(100, services.GameStateService.GameState.stats.coins);
                }
            }
        }

        // Winning level 11 unlocks the joker (settings: REWIND at level 12): the map shows its unlock popup, then
        // level 12 starts with the joker tutorial, which gives three free jokers and guides one free use.
        [Fact]
        public void WinningTheLevelBeforeTheJokersUnlocksItAndItsFirstLevelTeachesItWithThreeFreeJokers()
        {
            using (var data = new Folder())
            {
                PlayerAt(data.Path, 11, coins: 500);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var services = PlayTests.Services(session);
                    var screen = PlayTests.OpenLevelFromMap(session, 11);
                    Assert.Equal("", Counter(screen, "ButtonC"));
                    // The joker is still locked: no count and a button that takes no tap.
                    Assert.Contains("ButtonC (0, 0) [Button, not interactable]", screen);
                    var arrows = PlayTests.Columns(screen);
                    // Columns 0, 1 and 2 once, then column 3 three times, win level 11; three
                    // seconds each lets every car finish before the next tap.
                    foreach (var column in new[] { 0, 1, 2, 3, 3, 3 })
                    {
                        PlayTests.Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    Game.Until(session, "FinishLevelComplitedScreen", 90);
                    // On the completed screen ButtonRetry leads back to the map.
                    session.Run("click ButtonRetry");

                    screen = Game.Until(session, "BoosterUnlockScreen", 20);
                    Assert.Equal("Joker unlocked!", Under(screen, "BoosterUnlockScreen", "Title"));
                    // REWIND is the joker's type, shown on ButtonC.
                    Assert.True(services.GameStateService.GameState.boosts.IsUnlocked(BoostType.REWIND));
                    session.Run("click ButtonOk");
                    screen = Game.Until(session, "LevelStart", 20);
                    Assert.Equal("Level 12", PlayTests.TextOf(screen, "Level"));

                    session.Run("click ButtonPlay");
                    screen = Game.Until(session, "TutorialPopup", 20);
                    Assert.StartsWith("Here are free jokers!", Under(screen, "TutorialPopup", "Description"));
                    // The free jokers arrive only after the popup's play button.
                    Assert.Equal(0, services.GameStateService.GameState.boosts.GetBoostCount(BoostType.REWIND));
                    session.Run("click TutorialPopup/MainWindow/ButtonPlayAnim/ButtonPlay");
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.Equal("3", Counter(screen, "ButtonC"));
                    Assert.Contains("tutorial/HelperHand.prefab (", screen);

                    // The hand points at the joker, then at the one arrow that takes a tap: the right edge's.
                    session.Run("click ButtonC");
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    var arrowsNow = PlayTests.Positions(screen, Arrow).OrderBy(p => p.Item1).ToList();
                    // The leftmost arrow is tapped first: the tutorial ignores it and no joker
                    // drives.
                    PlayTests.Tap(session, arrowsNow.First());
                    session.Run("seconds 2");
                    Assert.DoesNotContain("jokerRainbow/jokerRainbow.prefab (", session.Run("screen"));
                    PlayTests.Tap(session, arrowsNow.Last());
                    screen = session.Run("frames 10") + session.Run("screen");
                    Assert.Contains("jokerRainbow/jokerRainbow.prefab (", screen);
                    Assert.Equal(2, PlayTests.Positions(screen, "violet/violet.prefab").Count);
                    session.Run("seconds 4");
                    screen = session.Run("screen");

                    // The joker stopped beside the two violet cars, took their colour and the three crashed; the
                    // tutorial's use was free.
                    Assert.Empty(PlayTests.Positions(screen, "violet/violet.prefab"));
                    // Still 3 after the use: the tutorial's joker costs nothing.
                    Assert.Equal(3, services.GameStateService.GameState.boosts.GetBoostCount(BoostType.REWIND));
                    Assert.Equal("3", Counter(screen, "ButtonC"));
                }
            }
        }

        // The police car's first level (6) starts with its tutorial: three free police cars, the hand on the booster,
        // then on the one arrow that takes the tap, the right edge's, whose line the police car clears; that use is free.
        [Fact]
        public void ThePoliceCarsFirstLevelTeachesItWithThreeFreePoliceCars()
        {
            using (var data = new Folder())
            {
                PlayerAt(data.Path, 6, coins: 500);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var services = PlayTests.Services(session);
                    var screen = PlayTests.OpenLevelFromMap(session, 6);
                    Assert.StartsWith("Here are free police cars!", Under(screen, "TutorialPopup", "Description"));
                    Assert.Equal(0, services.GameStateService.GameState.boosts.GetBoostCount(BoostType.POLICE));
                    session.Run("click TutorialPopup/MainWindow/ButtonPlayAnim/ButtonPlay");
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.Equal("3", Counter(screen, "ButtonA"));
                    Assert.Contains("tutorial/HelperHand.prefab (", screen);

                    session.Run("click ButtonA");
                    session.Run("seconds 3");
                    var arrows = PlayTests.Columns(session.Run("screen"));
                    // The hand sits exactly on the rightmost arrow.
                    Assert.Equal(arrows.Last(), PlayTests.Positions(session.Run("screen"), "tutorial/HelperHand.prefab").Single());
                    // A tap on the leftmost arrow is ignored, and no police car appears.
                    PlayTests.Tap(session, arrows.First());
                    session.Run("seconds 2");
                    Assert.DoesNotContain("policeCar/policeCar.prefab (", session.Run("screen"));
                    PlayTests.Tap(session, arrows.Last());
                    screen = session.Run("frames 10") + session.Run("screen");
                    Assert.Contains("policeCar/policeCar.prefab (", screen);
                    session.Run("seconds 4");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("policeCar/policeCar.prefab (", screen);
                    // The hand is gone once the guided use is over.
                    Assert.DoesNotContain("tutorial/HelperHand.prefab (", screen);
                    Assert.Equal(3, services.GameStateService.GameState.boosts.GetBoostCount(BoostType.POLICE));
                    Assert.Equal("3", Counter(screen, "ButtonA"));
                }
            }
        }

        // A returning player at this level (the levels before won through the game's LevelService) with these boosters
        // and coins, kept by the game's GameStateService; the next start shows the map.
        private static void PlayerAt(string data, int level, int police = 0, int clean = 0, int rewind = 0, int coins = 500)
        {
            using (var session = Session.Start(dataPath: data))
            {
                Game.Until(session, "RodoScreen");
                var services = PlayTests.Services(session);
                // Levels 1 to level - 1 are won, so level 13 means twelve wins.
                for (var won = 1; won < level; won++)
                {
                    services.LevelService.LevelWon(won, 1000, 1f);
                }
                // Every booster is set, so any not named is 0.
                services.GameStateService.SetBoost(BoostType.POLICE, police);
                services.GameStateService.SetBoost(BoostType.CLEAN, clean);
                services.GameStateService.SetBoost(BoostType.REWIND, rewind);
                services.GameStateService.SetCoinsAndSynchronize(coins);
                // Saved so that the next Session.Start on this folder reads it.
                services.GameStateService.Save();
                session.Run("click ButtonOk");
                session.Run("seconds 2");
            }
        }

        // The count shown on a boost button ("" when none is left).
        private static string Counter(string screen, string button)
        {
            return Under(screen, button, "Counter");
        }

        // The text of the first object of that name inside the object named.
        private static string Under(string screen, string parent, string name)
        {
            // The screen dump is one object per line, indented by depth, as "Name (x, y) ..." with
            // any text in double quotes.
            var lines = screen.Split('\n');
            // The name must be followed by " (", so "Counter" never matches an object whose name
            // only starts with it.
            var i = Array.FindIndex(lines, l => l.TrimStart().StartsWith(parent + " (", StringComparison.Ordinal));
            Assert.True(i >= 0, parent + " is not on the screen:\n" + screen);
            var depth = lines[i].Length - lines[i].TrimStart().Length;
            // The scan ends at the first line no deeper than the parent, which is where the
            // parent's subtree ends.
            for (var j = i + 1; j < lines.Length && lines[j].Length - lines[j].TrimStart().Length > depth; j++)
            {
                var text = lines[j].Trim();
                // Objects of that name without a quoted text are passed over, and the search goes
                // on deeper in the subtree.
                if (text.StartsWith(name + " (", StringComparison.Ordinal) && text.Contains("\""))
                {
                    var start = text.IndexOf('"');
                    // Takes everything between the first and last quote, so quotes inside the text
                    // survive: `Title (0, 0) "Police car"` gives Police car.
                    return text.Substring(start + 1, text.LastIndexOf('"') - start - 1);
                }
            }
            // Throwing keeps a missing text apart from an empty one, which Counter returns for a
            // button with none left.
            throw new Exception(name + " with a text is not under " + parent + ":\n" + screen);
        }
    }
}
