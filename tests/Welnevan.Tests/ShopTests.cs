using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.Purchasing;
using Welnevan.Controller.Services;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The coin shop (in-app purchases through the billing stand-in, whose receipts the game's validator refuses), the
    // daily spin wheel and the rewarded ads, driven from the map and the board as a player does.
    public class ShopTests
    {
        private const string Shop = "OldPaymentsScreen";
        private const string Wheel = "DailySpin2";
        private const string Reward = "YourReward";

        [Fact]
        public void TheCoinButtonOpensTheShopWhereADeclinedPurchaseAndAPaidOneWithARefusedReceiptGrantNoCoins()
        {
            // This test's own save folder, deleted in finally even when an assert fails.
            var data = Game.NewFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 2);
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "MapView");
                    session.Run("seconds 2");
                    var state = PlayTests.Services(session).GameStateService.GameState;
                    Assert.Equal(500, state.stats.coins);

                    // The "+" beside the coins opens the shop: the four coin packs with the store's prices.
                    session.Run("click CoinTop/ButtonAdd");
                    var screen = Game.Until(session, Shop, 5);
                    var shop = Game.Node(screen, Shop);
                    Assert.Equal("Get coins", PlayTests.TextOf(shop, "Level"));
                    // Each slot's first Counter below it, matched lazily across lines, gives the
                    // pack's coin count.
                    var slots = Regex.Matches(shop, "OldPaymentsSlot \\(.*\\n(?:.*\\n)*?\\s*Counter \\(.*\"(\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value);
                    Assert.Equal(new[] { "500", "1200", "2500", "6500" }, slots);
                    // One price text per pack, such as "$4.99".
                    Assert.Equal(4, Regex.Matches(shop, "Text \\(.*\"\\$\\d+\\.\\d\\d\"").Count);

                    // The store declines the payment: no coins; the shop closes back to the map with its coins.
                    var log = session.Run("click OldPaymentsSlot");
                    Assert.Contains("declined", log);
                    session.Run("seconds 2");
                    Assert.Equal(500, state.stats.coins);
                    session.Run("click " + Shop + "/MainWindow/ButtonCloseAnim/ButtonClose");
                    session.Run("seconds 2");
                    screen = session.Run("screen");
                    // The " (" suffix matches an object line, not any text containing the name.
                    Assert.DoesNotContain(Shop + " (", screen);
                    Assert.Contains("Counter (0, 0) \"500\"", Game.Node(screen, "CoinTop"));
                    session.Run("click CoinTop/ButtonAdd");
                    Game.Until(session, Shop, 5);

                    // The store is paid, but the receipt fails the game's validation: still no coins, no thanks, no payer.
                    UnityPurchasing.PayNextPurchase();
                    log = session.Run("click OldPaymentsSlot");
                    Assert.Contains("paid (test)", log);
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.Equal(500, state.stats.coins);
                    Assert.Contains("Counter (0, 0) \"500\"", Game.Node(screen, "CoinTop"));
                    Assert.DoesNotContain("ConfirmScreen (", screen);
                    // No transaction and no money spent, so the player stays a non-payer, which
                    // decides whether the continue is offered for an ad.
                    Assert.Equal(0, state.transactionCount);
                    Assert.Equal(0m, state.stats.moneySpend);
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void TheSpinIconsWheelSpinsForAWatchedAdThenForFiftyCoinsAndGrantsWhatItLandsOn()
        {
            var data = Game.NewFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 14);
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "MapView");
                    session.Run("seconds 2");
                    var services = PlayTests.Services(session);

                    // The wheel offers today's spin for an ad; the ad stand-in reports the ad watched: the wheel spins.
                    session.Run("click IconDailySpin/Button");
                    var screen = Game.Until(session, Wheel, 5);
                    Assert.Equal("Watch video", PlayTests.TextOf(Game.Node(screen, "ButtonWatchVideo"), "Text"));
                    // While the ad spin is offered, the coin-priced button does not show.
                    Assert.DoesNotContain("ButtonBuyAnim/ButtonBuy", Paths(screen));
                    var before = Stock(services);
                    var drawn = Drawn(services);
                    var log = session.Run("click ButtonWatchVideo/ButtonBuy");
                    Assert.Contains("[Ads stand-in] ad shown", log);
                    Granted(session, services, before, drawn);

                    // Collected: the wheel again, now for 50 coins until tomorrow's free spin.
                    session.Run("click ButtonOk");
                    screen = Game.Until(session, Wheel, 5);
                    Assert.Equal("50", PlayTests.TextOf(screen, "Price"));
                    // The next free spin is about a day off, so the countdown reads 23h or 24h and
                    // some minutes.
                    Assert.Matches("^2[34]h \\d+m$", PlayTests.TextOf(screen, "TextTime"));
                    Assert.DoesNotContain("ButtonWatchVideo/ButtonBuy", Paths(screen));
                    before = Stock(services);
                    drawn = Drawn(services);
                    session.Run("click ButtonBuyAnim/ButtonBuy");
                    Assert.Equal(before["coins"] - 50, services.GameStateService.GameState.stats.coins);
                    // The 50 coins are already spent, so Granted compares only the reward against
                    // the lowered stock.
                    before["coins"] -= 50;
                    Granted(session, services, before, drawn);

                    session.Run("click ButtonOk");
                    Game.Until(session, Wheel, 5);
                    session.Run("click ButtonClose");
                    session.Run("seconds 3");
                    Assert.DoesNotContain(Wheel + " (", session.Run("screen"));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void OutOfMovesTheContinueForAWatchedAdAddsFiveMovesWithoutCoins()
        {
            var data = Game.NewFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 26);
                using (var session = Session.Start(dataPath: data))
                {
                    var model = PlayTests.Services(session).GameService;
                    // Ends on the board with no moves left; the continue popup follows.
                    var screen = OutOfMovesOnLevel26(session);
                    screen = Game.Until(session, "Pay2ContinueAdsScr");
                    Assert.Equal("Watch a video", PlayTests.TextOf(Game.Node(screen, "ButtonWatchVideo"), "Text"));

                    var log = session.Run("click ButtonWatchVideo/ButtonBuy");
                    Assert.Contains("[Ads stand-in] ad shown", log);
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("Pay2ContinueAdsScr (", screen);
                    // The ad continue gives exactly five moves.
                    Assert.Equal(5, model.Model.MovesLeftController.Count);
                    Assert.Equal("5", PlayTests.TextOf(screen, "MovesLeftText_Child"));
                    // Still the 500 coins held on the map, as the first test shows after
                    // WinLevelsBefore; the ad continue costs none.
                    Assert.Equal(500, PlayTests.Services(session).GameStateService.GameState.stats.coins);
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        // The rules behind the jobs.

        // Without the ads gatekeeper the icon opens the free wheel: its one free spin, then the paid spin; a player short
        // of the 50 coins is sent to the coin shop, and back to the wheel when the shop closes.
        [Fact]
        public void TheFreeWheelSpinsOnceForFreeThenAPlayerShortOfCoinsIsSentToTheShopAndBackToTheWheel()
        {
            var content = Game.NewFolder();
            var data = Game.NewFolder();
            try
            {
                // spinForAds true becomes false: the wheel without the ads gatekeeper.
                using (var session = OnTheMap(data, 14, content, "\"spinForAds\"\\s*:\\s*true", "\"spinForAds\": false"))
                {
                    var services = PlayTests.Services(session);
                    // Zero coins, so the paid spin afterwards finds the player short.
                    services.GameStateService.SetCoinsAndDispatch(0);

                    session.Run("click IconDailySpin/Button");
                    var screen = Game.Until(session, Wheel, 5);
                    Assert.DoesNotContain("/ButtonWatchVideo/ButtonBuy", Paths(screen));
                    Assert.Equal("Spin", PlayTests.TextOf(Game.Node(screen, "ButtonAnim"), "Text"));
                    var before = Stock(services);
                    var drawn = Drawn(services);
                    session.Run("click ButtonAnim/ButtonBuy");
                    Granted(session, services, before, drawn);
                    session.Run("click ButtonOk");
                    screen = Game.Until(session, Wheel, 5);
                    // After the free spin the Spin button is gone.
                    Assert.DoesNotContain("/ButtonAnim/ButtonBuy", Paths(screen));
                    var coins = services.GameStateService.GameState.stats.coins;
                    // The shortfall below rests on the free spin giving fewer than 50 coins on top
                    // of zero.
                    Assert.True(coins < 50, "the free spin gave " + coins + " coins");

                    // Short of coins: the wheel closes, the shop opens; closed, the wheel is back, nothing spent or spun.
                    var spins = services.GameStateService.GameState.spins.idToCount.Values.Sum();
                    session.Run("click ButtonBuyAnim/ButtonBuy");
                    screen = Game.Until(session, Shop, 5);
                    Assert.DoesNotContain(Wheel + " (", screen);
                    session.Run("click " + Shop + "/MainWindow/ButtonCloseAnim/ButtonClose");
                    screen = Game.Until(session, Wheel, 5);
                    Assert.DoesNotContain(Shop + " (", screen);
                    Assert.Contains("ButtonBuyAnim/ButtonBuy", Paths(screen));
                    Assert.Equal(coins, services.GameStateService.GameState.stats.coins);
                    Assert.Equal(spins, services.GameStateService.GameState.spins.idToCount.Values.Sum());
                }
            }
            finally
            {
                Game.DeleteFolder(content);
                Game.DeleteFolder(data);
            }
        }

        // The continue is offered for an ad only to a player who never paid and whose country (as the server tells it:
        // the machine's region, here named by WELNEVAN_COUNTRY) is not on the settings' list of countries without ads (PL);
        // the others get the coins-only continue.
        [Theory]
        [InlineData("DE", false, "Pay2ContinueAdsScr")]
        [InlineData("PL", false, "Pay2ContinueScr")]
        [InlineData("DE", true, "Pay2ContinueScr")]
        public void TheContinueOffersAnAdOnlyToANonPayerOutsideTheCountriesWithoutAds(string country, bool payer, string popup)
        {
            var data = Game.NewFolder();
            try
            {
                // Set before the session starts and cleared in finally, so later tests see the
                // machine's own region.
                Environment.SetEnvironmentVariable("WELNEVAN_COUNTRY", country);
                PlayerAt(data, 26, null, payer);
                using (var session = Session.Start(dataPath: data))
                {
                    OutOfMovesOnLevel26(session);
                    var screen = Game.Until(session, popup);
                    Assert.Equal(country, PlayTests.Services(session).PlayerService.CountryDetector.CountryCode);
                    // The other continue popup must not show alongside.
                    Assert.DoesNotContain((popup == "Pay2ContinueScr" ? "Pay2ContinueAdsScr" : "Pay2ContinueScr") + " (", screen);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("WELNEVAN_COUNTRY", null);
                Game.DeleteFolder(data);
            }
        }

        // With the gatekeeper's Boxes pricelist the coin button opens the boxes shop: its two big boxes hold the discount
        // pack's three rewards and its store price, beside the coin packs.
        [Fact]
        public void WithTheBoxesPricelistTheShopShowsItsTwoBigBoxesWithTheDiscountPacksRewardsAndPrice()
        {
            var content = Game.NewFolder();
            var data = Game.NewFolder();
            try
            {
                // Normal becomes Boxes, the pricelist that opens the boxes shop.
                using (var session = OnTheMap(data, 2, content, "\"pricelistType\": \"Normal\"", "\"pricelistType\": \"Boxes\""))
                {
                    session.Run("click CoinTop/ButtonAdd");
                    var shop = Game.Node(Game.Until(session, "PaymentsScreen", 5), "PaymentsScreen");
                    foreach (var box in new[] { "PaymentsBigBoxPromo", "PaymentsBigBox" })
                    {
                        var node = Game.Node(shop, box);
                        var rewards = Regex.Matches(node, "Price \\(.*\"(x\\d+)\"").Cast<Match>().Select(m => m.Groups[1].Value);
                        Assert.Equal(new[] { "x1000", "x3", "x5" }, rewards);
                        Assert.Matches("^\\$\\d+\\.\\d\\d$", PlayTests.TextOf(Game.Node(node, "ButtonBuy"), "Text"));
                    }
                    // Three coin slots beside the two big boxes.
                    Assert.Equal(3, Regex.Matches(shop, "PaymentsSlot \\(").Count);
                }
            }
            finally
            {
                Game.DeleteFolder(content);
                Game.DeleteFolder(data);
            }
        }

        // A player who has won the levels before this one and accepted the consent (as PlayTests.WinLevelsBefore), with
        // this content from the first start on (the game keeps the settings it downloaded); a payer has spent money.
        private static void PlayerAt(string data, int level, string content, bool payer = false)
        {
            using (var session = Session.Start(dataPath: data, contentPath: content))
            {
                // The wins and spending go in while the consent screen is up; accepting it is the
                // last step.
                Game.Until(session, "RodoScreen");
                var services = PlayTests.Services(session);
                // Wins levels 1 to level-1, e.g. 25 levels for level 26.
                for (var won = 1; won < level; won++)
                {
                    services.LevelService.LevelWon(won, 1000, 1f);
                }
                if (payer)
                {
                    services.GameStateService.SetMoneySpend(4.99m);
                }
                // Saved so the next session started on this folder sees the wins and spending.
                services.GameStateService.Save();
                session.Run("click ButtonOk");
                session.Run("seconds 2");
            }
        }

        // A player at this level (as PlayerAt) on the map, with the content changed as CopyContent does.
        internal static Session OnTheMap(string data, int level, string content, string pattern, string replacement)
        {
            // Changed before the player's first start, since the game keeps the settings it
            // downloaded then.
            CopyContent(content, pattern, replacement);
            PlayerAt(data, level, content);
            // A fresh session, so the game starts on the map with the changed content and the
            // saved progress.
            var session = Session.Start(dataPath: data, contentPath: content);
            Game.Until(session, "MapView");
            session.Run("seconds 2");
            return session;
        }

        // Level 26 from the map: a blue sign over the middle column and two moves, both played beside it.
        private static string OutOfMovesOnLevel26(Session session)
        {
            var screen = PlayTests.OpenLevelFromMap(session, 26);
            var arrows = PlayTests.Columns(screen);
            // The seconds between the taps let the first move finish before the last one.
            PlayTests.Tap(session, arrows[0]);
            session.Run("seconds 3");
            PlayTests.Tap(session, arrows[4]);
            return session.Run("screen");
        }

        // The wheel spins and stops; the reward popup shows what it landed on, and the player holds that much more.
        private static SpinReward Granted(Session session, ICarServices services, Dictionary<string, int> before, Dictionary<int, int> drawn)
        {
            // A longer wait, for the wheel to spin and stop.
            var screen = Game.Until(session, Reward, 15);
            var counts = services.GameStateService.GameState.spins.idToCount;
            // Exactly one reward's count is new or changed, the one the wheel landed on; Single
            // throws if the spin counted none or several.
            var id = counts.Single(p => !drawn.ContainsKey(p.Key) || drawn[p.Key] != p.Value).Key;
            var reward = services.SettingsService.GetRewards().First(r => r.rewardId == id);
            var after = Stock(services);
            // A copy, so the caller's snapshot stays unchanged.
            var expected = new Dictionary<string, int>(before);
            switch (reward.Type)
            {
                case RewardType.COIN:
                    expected["coins"] += reward.quantity;
                    break;
                case RewardType.LIFE:
                    expected["lifes"] += reward.quantity;
                    break;
                case RewardType.POLICE:
                case RewardType.CLEAN:
                case RewardType.REWIND:
                    // Stock keys these boosts by their enum names, so the type's name finds the
                    // entry.
                    expected[reward.Type.ToString()] += reward.quantity;
                    break;
                case RewardType.JACKPOT:
                    // A jackpot adds its quantity to each of the three boosts.
                    foreach (var boost in new[] { "POLICE", "CLEAN", "REWIND" })
                    {
                        expected[boost] += reward.quantity;
                    }
                    break;
            }
            Assert.Equal(expected, after);
            // A jackpot shows no quantity; every other reward shows "x" and its quantity, e.g.
            // "x3".
            Assert.Equal(reward.Type == RewardType.JACKPOT ? "" : "x" + reward.quantity, PlayTests.TextOf(screen, "Description1"));
            return reward;
        }

        // How often the wheel has landed on each reward.
        private static Dictionary<int, int> Drawn(ICarServices services)
        {
            // A copy: the live dictionary changes with the spin, and comparing against it would
            // find no change.
            return new Dictionary<int, int>(services.GameStateService.GameState.spins.idToCount);
        }

        // Which of the player's holdings that a spin can add to: coins, lives, the three boosts.
        private static Dictionary<string, int> Stock(ICarServices services)
        {
            var state = services.GameStateService.GameState;
            return new Dictionary<string, int>
            {
                { "coins", state.stats.coins },
                { "lifes", state.stats.lifes },
                { "POLICE", state.boosts.GetBoostCount(BoostType.POLICE) },
                { "CLEAN", state.boosts.GetBoostCount(BoostType.CLEAN) },
                { "REWIND", state.boosts.GetBoostCount(BoostType.REWIND) },
            };
        }

        // Each shown object's path of names ("A/B/C"), one a line, to tell which buttons show.
        private static string Paths(string screen)
        {
            var stack = new List<string>();
            var paths = new StringBuilder();
            foreach (var line in screen.Split('\n'))
            {
                var text = line.TrimStart();
                // Only lines with " (" name an object; any other line is skipped.
                var open = text.IndexOf(" (", StringComparison.Ordinal);
                if (open < 0)
                {
                    continue;
                }
                // Two spaces of indent per level; the stack is cut back to this depth, dropping
                // earlier siblings and their children, before the name is pushed.
                var depth = (line.Length - text.Length) / 2;
                while (stack.Count > depth)
                {
                    stack.RemoveAt(stack.Count - 1);
                }
                stack.Add(text.Substring(0, open));
                paths.Append(string.Join("/", stack)).Append('\n');
            }
            return paths.ToString();
        }

        // The game's content (settings, versions) copied with one change to the settings.
        private static void CopyContent(string to, string pattern, string replacement)
        {
            Game.CopyFolder(GameFolders.Find().ContentPath, to);
            var settings = Path.Combine(to, "settings", "settings_en_-1.json");
            var text = File.ReadAllText(settings);
            var changed = Regex.Replace(text, pattern, replacement);
            // Fails when the pattern matched nothing, so a test never runs on unchanged settings.
            Assert.NotEqual(text, changed);
            File.WriteAllText(settings, changed);
        }
    }
}
