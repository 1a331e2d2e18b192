using System;
using System.Linq;
using UnityEngine.Purchasing;
using Welnevan.Model;
using Welnevan.Model.Player;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The timed offers of the map as a player meets them: the megaboost event (the police car turned mega), the
    // free-boost event (a booster free in each level, prolonged for coins) and the promotion pack (bought through the
    // billing stand-in, whose receipts the game's validator refuses).
    public class OfferTests
    {
        private const string Arrow = "arrow/Arrow.prefab";
        /// <summary>
        /// Click paths go down the hierarchy to the button itself.
        /// </summary>
        private const string MegaIcon = "IconMegaBoost/IconDailySpin/IconDailySpin/Button";
        private const string FreeIcon = "IconFreeBoosts/IconDailySpin/IconDailySpin/Button";
        private const string Promotion = "PromotionExchangePackVertical";

        // A new player playing on wins level 13 some fifteen minutes after the first start, while the megaboost event
        // (two hours from the settings' coming, as the server publishes them) runs: the map shows its icon and the free
        // boost's at once; the icon opens the intro, whose Play opens level 14, where the police car is the mega one.
        // Once the event's time is over, the next entrance to the map offers, once, to prolong it for 100 coins:
        // bought, the police car is mega again and its icon back.
        [Fact]
        public void ANewPlayerMeetsTheMegaboostAtLevelFourteenAndItsProlongOfferAfterItsTime()
        {
            using (var data = new Folder())
            {
                // Two police boosters, so the counter in level 14 reads 2.
                PlayerAt(data.Path, 13, police: 2);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var services = PlayTests.Services(session);
                    Game.Until(session, "Level_13");
                    // 900 seconds is fifteen minutes. With the level played as well, the event's
                    // two hours are down to 1h 40m to 1h 49m, the range the Time check accepts.
                    session.Run("seconds 900");
                    var arrows = PlayTests.Columns(PlayTests.OpenLevelFromMap(session, 13));
                    // The column taps that win level 13, in order, with three seconds after each
                    // for the cars to move. A change to level 13's layout breaks this sequence.
                    foreach (var column in new[] { 3, 1, 0, 3, 3, 0, 1, 3, 3, 3, 1 })
                    {
                        PlayTests.Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    Game.Until(session, "FinishLevelComplitedScreen", 90);
                    session.Run("click ButtonClose");
                    // Both icons appear on the same return to the map.
                    var screen = Game.Until(session, "IconMegaBoost", 10);
                    Assert.Contains("IconFreeBoosts (", screen);
                    session.Run("seconds 2");
                    screen = session.Run("screen");
                    Assert.Equal("Mega boost", Under(screen, "IconMegaBoost", "DailySpin_Text"));
                    Assert.Matches("^1h 4\\dm$", Under(screen, "IconMegaBoost", "Time"));
                    session.Run("click " + MegaIcon);
                    screen = Game.Until(session, "MegaBoostScreen", 5);
                    Assert.Equal("Mega police car", Under(screen, "MegaBoostScreen", "Level"));

                    session.Run("click MegaBoostScreen/MainWindow/ButtonPlay");
                    screen = Game.Until(session, "LevelStart", 10);
                    Assert.Equal("Level 14", PlayTests.TextOf(screen, "Level"));
                    session.Run("click ButtonPlay");
                    Game.Until(session, Arrow);
                    session.Run("seconds 5");
                    screen = session.Run("screen");
                    Assert.Contains("Rays (", Game.Node(screen, "ButtonA"));
                    Assert.Equal("2", Under(screen, "ButtonA", "Counter"));
                    session.Run("click ButtonA");
                    session.Run("seconds 1");
                    // The columns come from the screen read before the booster was clicked.
                    PlayTests.Tap(session, PlayTests.Columns(screen)[0]);
                    // The output of the ten frames and the screen after them are joined, so the
                    // car is found in either.
                    screen = session.Run("frames 10") + session.Run("screen");
                    Assert.Contains("policeCar/megaPoliceCar.prefab (", screen);
                    session.Run("seconds 4");

                    // The event's time runs out during the level. Back on the map, one offer an entrance: the happening's
                    // intro (begun meanwhile), the star race's, then (at the next start) the prolong.
                    session.Run("seconds 7200");
                    // The event must be over before the level is left, or the prolong offer would
                    // not be due.
                    Assert.False(services.MegaBoostService.ActiveManager.IsActive(BoostType.POLICE));
                    session.Run("click ButtonSettings");
                    Game.Until(session, "SettingsRing", 5);
                    session.Run("click ButtonExit");
                    Game.Until(session, "QuitLevelPopup", 5);
                    session.Run("click ButtonQuit");
                    Game.Until(session, "FinishLevelFailedScreen");
                    session.Run("click ButtonClose");
                    // The icon is already gone. The popups are closed in the order they come; the
                    // prolong waits for the next start.
                    screen = Game.Until(session, "EventIntroPopup");
                    Assert.DoesNotContain("IconMegaBoost (", screen);
                    session.Run("click EventIntroPopup/ButtonClose/ButtonClose");
                    Game.Until(session, "HappeningView");
                    session.Run("click HappeningView/ButtonCloseAnim/ButtonClose");
                    Game.Until(session, "StarEventWindow");
                    session.Run("click StarEventWindow/MainWindow/ButtonsCloseAnim/ButtonClose");
                }
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var services = PlayTests.Services(session);
                    var screen = Game.Until(session, "MegaBoostScreenBuy");
                    Assert.Equal("Mega police over", Under(screen, "MegaBoostScreenBuy", "Level"));
                    Assert.Equal("100", Under(screen, "ButtonBuy", "Counter"));
                    // Coins are read before the buy, so the check is the 100-coin difference.
                    var coins = services.GameStateService.GameState.stats.coins;
                    session.Run("click MegaBoostScreenBuy/MainWindow/ButtonBuy");
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("MegaBoostScreenBuy (", screen);
                    Assert.Equal(coins - 100, services.GameStateService.GameState.stats.coins);
                    Assert.True(services.MegaBoostService.ActiveManager.IsActive(BoostType.POLICE));
                    Assert.Contains("IconMegaBoost (", screen);
                }
                // A third start must not offer the prolong again.
                using (var session = Session.Start(dataPath: data.Path))
                {
                    Game.Until(session, "IconMegaBoost");
                    session.Run("seconds 3");
                    Assert.DoesNotContain("MegaBoostScreenBuy (", session.Run("screen"));
                }
            }
        }

        // From level 14 the clown (clean) booster is free for an hour; the intro's Play opens the next level, where
        // the clown drives in without a booster bought or spent, once a level.
        [Fact]
        public void TheFreeBoostIconsIntroPlaysTheNextLevelWhereTheClownIsFreeOnce()
        {
            using (var data = new Folder())
            {
                PlayerAt(data.Path, 14);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var services = PlayTests.Services(session);
                    Game.Until(session, "IconFreeBoosts");
                    session.Run("seconds 2");
                    var screen = session.Run("screen");
                    Assert.Equal("Free booster", Under(screen, "IconFreeBoosts", "DailySpin_Text"));
                    // The free hour has just begun, so under a minute of it has gone.
                    Assert.Matches("^59m \\d+s$", Under(screen, "IconFreeBoosts", "Time"));
                    session.Run("click " + FreeIcon);
                    screen = Game.Until(session, "BonusBoost", 5);
                    Assert.Equal("Free booster", Under(screen, "BonusBoost", "Level"));

                    session.Run("click BonusBoost/MainWindow/ButtonPlay");
                    screen = Game.Until(session, "LevelStart", 10);
                    Assert.Equal("Level 14", PlayTests.TextOf(screen, "Level"));
                    session.Run("click ButtonPlay");
                    Game.Until(session, Arrow);
                    session.Run("seconds 5");
                    screen = session.Run("screen");
                    // The count is 0 before and after use: the free clown takes nothing from the
                    // stock.
                    Assert.Equal(0, services.GameStateService.GameState.boosts.GetBoostCount(BoostType.CLEAN));

                    session.Run("click ButtonB");
                    session.Run("seconds 1");
                    // With no stock, the buy screen would open if the free booster did not cover
                    // this use.
                    Assert.DoesNotContain("BuyBoostScreen (", session.Run("screen"));
                    PlayTests.Tap(session, PlayTests.Columns(screen)[0]);
                    screen = session.Run("frames 10") + session.Run("screen");
                    Assert.Contains("clown/clown.prefab (", screen);
                    session.Run("seconds 4");
                    Assert.Equal(0, services.GameStateService.GameState.boosts.GetBoostCount(BoostType.CLEAN));

                    // A second use in the same level is not free and opens the buy screen.
                    session.Run("click ButtonB");
                    Game.Until(session, "BuyBoostScreen", 5);
                }
            }
        }

        // The promotion runs for a day from the player's first sight of it; its map icon (the offer never pushes
        // itself: no daily showing) opens it: its pack's rewards, price and time left. The store declines the payment
        // (the buy can be tried again), then a paid purchase's receipt is refused: nothing is given.
        [Fact]
        public void ThePromotionIconOpensThePackAndNeitherADeclinedNorARefusedPurchaseGivesIt()
        {
            using (var data = new Folder())
            {
                PlayerAt(data.Path, 2);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    Game.Until(session, "IconDailyDeal");
                    session.Run("seconds 2");
                    var screen = session.Run("screen");
                    // The pack does not open by itself on the map.
                    Assert.DoesNotContain(Promotion + " (", screen);
                    Assert.Equal("Special offer", Under(screen, "IconDailyDeal", "DailyDeal_Text"));
                    // "2[34]h" accepts 24h right after the start and 23h once minutes have passed.
                    Assert.Matches("^2[34]h \\d+m$", Under(screen, "IconDailyDeal", "Time"));

                    session.Run("click IconDailyDeal/IconDailyDeal2");
                    Game.Until(session, Promotion, 5);
                    session.Run("seconds 2");
                    screen = session.Run("screen");
                    var state = PlayTests.Services(session).GameStateService.GameState;
                    var popup = Game.Node(screen, Promotion);
                    Assert.Equal("Special offer", PlayTests.TextOf(popup, "Level"));
                    Assert.Equal("-50%", PlayTests.TextOf(popup, "RabatAmount"));
                    // Texts keeps screen order, so the rewards compare in the pack's order.
                    Assert.Equal(new[] { "x1000", "x3", "x5" }, Texts(popup, "Price"));
                    Assert.Matches("^\\$\\d+\\.\\d\\d$", Under(popup, "BuyNow", "Text"));
                    Assert.Matches("^2[34]h \\d+m$", PlayTests.TextOf(popup, "TextTime"));

                    // Without PayNextPurchase, the purchase is declined and the log says so.
                    var log = session.Run("click ButtonsBuy/BuyNow");
                    Assert.Contains("declined", log);
                    session.Run("seconds 2");
                    Assert.Equal(500, state.stats.coins);
                    Assert.Equal(0, state.boosts.GetBoostCount(BoostType.POLICE));

                    // This makes the next purchase go through as paid.
                    UnityPurchasing.PayNextPurchase();
                    log = session.Run("click ButtonsBuy/BuyNow");
                    Assert.Contains("paid (test)", log);
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    // With the receipt refused, coins, boosters, transaction count and money spent
                    // all stay as before.
                    Assert.Equal(500, state.stats.coins);
                    Assert.Equal(0, state.boosts.GetBoostCount(BoostType.POLICE));
                    Assert.Equal(0, state.transactionCount);
                    Assert.Equal(0m, state.stats.moneySpend);
                    Assert.DoesNotContain("ConfirmScreen (", screen);
                }
            }
        }

        // The clown's free hour over, while the event's day still runs, the icon offers to prolong it for 100 coins
        // (no time shown): bought, it is free again for the prolong hour; with too few coins the buy opens the shop
        // instead, and closing the shop brings the offer back.
        [Fact]
        public void OnceTheFreeTimeIsOverTheIconProlongsItForCoinsOrOpensTheShopWithTooFew()
        {
            using (var data = new Folder())
            {
                // 150 coins pays for one 100-coin prolong and leaves 50, too few for a second.
                PlayerAt(data.Path, 14, coins: 150);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var services = PlayTests.Services(session);
                    Game.Until(session, "IconFreeBoosts");
                    // 3605 seconds is one hour and five seconds, just past the free hour.
                    session.Run("seconds 3605");
                    var screen = session.Run("screen");
                    Assert.DoesNotContain("TimeImg (", Game.Node(screen, "IconFreeBoosts"));
                    Assert.False(services.FreeBoostService.ActiveManager.IsActive(BoostType.CLEAN));
                    // The free window is over while the event's own time still runs.
                    Assert.True(services.FreeBoostService.Manager.Time > 0);

                    session.Run("click " + FreeIcon);
                    screen = Game.Until(session, "BuyBonusBoost", 5);
                    Assert.Equal("100", Under(screen, "ButtonBuy", "Counter"));
                    session.Run("click BuyBonusBoost/MainWindow/ButtonBuy");
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("BuyBonusBoost (", screen);
                    Assert.Equal(50, services.GameStateService.GameState.stats.coins);
                    Assert.True(services.FreeBoostService.ActiveManager.IsActive(BoostType.CLEAN));
                    Assert.Contains("TimeImg (", Game.Node(screen, "IconFreeBoosts"));

                    // The prolong hour runs out the same way.
                    session.Run("seconds 3605");
                    session.Run("click " + FreeIcon);
                    Game.Until(session, "BuyBonusBoost", 5);
                    session.Run("click BuyBonusBoost/MainWindow/ButtonBuy");
                    // With 50 coins, the buy opens the shop and takes nothing.
                    screen = Game.Until(session, "OldPaymentsScreen", 5);
                    Assert.Equal(50, services.GameStateService.GameState.stats.coins);
                    Assert.False(services.FreeBoostService.ActiveManager.IsActive(BoostType.CLEAN));
                    session.Run("click OldPaymentsScreen/MainWindow/ButtonCloseAnim/ButtonClose");
                    screen = Game.Until(session, "BuyBonusBoost", 5);
                    Assert.DoesNotContain("OldPaymentsScreen (", screen);
                }
            }
        }

        // A returning player at this level (the levels before won through the game's LevelService) with these boosters
        // and coins, who accepted the consent.
        private static void PlayerAt(string data, int level, int police = 0, int clean = 0, int coins = 500)
        {
            using (var session = Session.Start(dataPath: data))
            {
                Game.Until(session, "RodoScreen");
                var services = PlayTests.Services(session);
                // Levels 1 to level-1 are won, so the player stands at `level`; for level 1
                // nothing is won.
                for (var won = 1; won < level; won++)
                {
                    services.LevelService.LevelWon(won, 1000, 1f);
                }
                services.GameStateService.SetBoost(BoostType.POLICE, police);
                services.GameStateService.SetBoost(BoostType.CLEAN, clean);
                // Coins are set after the wins, so win rewards do not change the final amount.
                services.GameStateService.SetCoinsAndSynchronize(coins);
                // This is saved before the consent click, so the next start reads it from the data
                // folder.
                services.GameStateService.Save();
                session.Run("click ButtonOk");
                session.Run("seconds 2");
            }
        }

        // The text of the first object of that name inside the object named.
        private static string Under(string screen, string parent, string name)
        {
            return PlayTests.TextOf(Game.Node(screen, parent), name);
        }

        // The texts of all the objects of that name, in order.
        private static string[] Texts(string screen, string name)
        {
            // The match is ordinal on the name plus " (", so a longer name starting the same way
            // is not taken. Lines without a quote are skipped. The text runs from the first quote
            // to the last, keeping any quotes inside it.
            return screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(name + " (", StringComparison.Ordinal) && l.Contains("\""))
                .Select(l => l.Substring(l.IndexOf('"') + 1, l.LastIndexOf('"') - l.IndexOf('"') - 1)).ToArray();
        }
    }
}
