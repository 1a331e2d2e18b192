/*
 * Drives the built game through a Session by text commands ("click", "seconds", "drag", "screen")
 * and checks both the screen dump it returns and the live game state reached through
 * PlayTests.Services. Most tests first write a player's progress into a new data folder with
 * PlayTests.WinLevelsBefore, then start one or more sessions on it, so progress saved by one
 * session is read by the next. The folder is removed afterwards, in a finally block or by
 * disposing a Folder. MiniEpisodeWonUpTo sets mini-episode progress through the game's own service
 * and saves it, and LongestLine with ArrowIndex turns the board model into a tap position for the
 * garage test. Stages and Rewards read names and quantities out of a node's part of the dump.
 */
using System;
using System.IO;
using System.Linq;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Player;
using Xunit;

namespace Welnevan.Tests
{
    // The mini episode's win path and its view, the end of the map's first episode (the key, the next episode,
    // its reward) and the garage with the extra-boost bar.
    public class EpisodeTests
    {
        /// <summary>
        /// Prefab path that appears in the dump once a board is laid out; waiting for it tells the
        /// tests that the level has left its start popups.
        /// </summary>
        private const string Arrow = "arrow/Arrow.prefab";

        /// <summary>
        /// Both sessions use one data folder: the first wins the mini episode's first level, and
        /// the second, started from disk, must show the same lit stages.
        /// </summary>
        [Fact]
        public void WinningAMiniEpisodeLevelShowsItsWinPopupThenItsViewOneStageUpAndTheNextLevelsStart()
        {
            // A new folder per test keeps earlier runs' progress out, and the finally block
            // deletes it even when an assert throws.
            var data = Game.NewFolder();
            try
            {
                // Levels before 2 won: the same starting player MiniEpisodeWonUpTo builds, with
                // the map's mini-episode icon to click.
                PlayTests.WinLevelsBefore(data, 2);
                using (var session = Session.Start(dataPath: data))
                {
                    StartMiniEpisode(session);
                    var services = PlayTests.Services(session);
                    var stats = services.GameStateService.GameState.stats;
                    // Read after StartMiniEpisode, so the fuel spent on the start is already gone;
                    // equality after the win shows that none was given back.
                    var fuels = stats.fuels;
                    // Tap positions of the board's arrow columns, read once; level 3 keeps the
                    // same columns, so index 2 stays valid for all three taps.
                    var arrows = PlayTests.Columns(session.Run("screen"));
                    // Level 3's board: three blue cars up the middle column knock the blue sign down.
                    for (var i = 0; i < 3; i++)
                    {
                        PlayTests.Tap(session, arrows[2]);
                        // Three seconds let each car drive in and its line resolve before the next
                        // tap.
                        session.Run("seconds 3");
                    }
                    var screen = Game.Until(session, "FinishLevelComplitedScreen");
                    Assert.Equal("Level 1 complete!", PlayTests.TextOf(screen, "Level"));
                    // The Counter is looked up inside the completed screen's own node, so a
                    // Counter elsewhere on screen (such as the HUD's) is not matched.
                    Assert.Equal("460", PlayTests.TextOf(Game.Node(screen, "FinishLevelComplitedScreen"), "Counter"));
                    // current counts the mini episode's wins: 1 after its first level.
                    Assert.Equal(1, services.GameStateService.GameState.miniEpisodeProgress.current);
                    // The fuel spent to start is not given back; the map's level stays.
                    Assert.Equal(fuels, stats.fuels);
                    // Level is the map's level and stays 2: a mini-episode win does not move the
                    // player on the map.
                    Assert.Equal(2, services.GameStateService.Level);

                    // Next: the mini episode's view, one stage lit more, and the next level's start by itself.
                    session.Run("click ButtonRetry");
                    // After a mini-episode win, the completed screen's ButtonRetry leads to the
                    // mini episode's view rather than replaying the level; five seconds are
                    // allowed for it to appear.
                    screen = Game.Until(session, "LevelStartMiniEpisode", 5);
                    // One stage icon more than wins: one win gives Icon_Stage0 and Icon_Stage1.
                    Assert.Equal(new[] { "Icon_Stage0", "Icon_Stage1" }, Stages(screen));
                    Assert.Contains("Position1 (", Game.Node(screen, "MiniEpisodeView"));
                    Assert.Equal("Level 2", PlayTests.TextOf(Game.Node(screen, "LevelStartMiniEpisode"), "Level"));
                    Assert.DoesNotContain("FinishLevelComplitedScreen (", screen);
                    Assert.DoesNotContain("EventYourReward (", screen);
                }
                // The progress is kept.
                using (var session = Session.Start(dataPath: data))
                {
                    // A new session on the same folder reads the saved progress, so the view must
                    // light the same two stages without any further play.
                    Game.Until(session, "IconMiniEpisode");
                    session.Run("click IconMiniEpisode/Button");
                    var screen = Game.Until(session, "MiniEpisodeView", 5);
                    Assert.Equal(new[] { "Icon_Stage0", "Icon_Stage1" }, Stages(screen));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        // A new player plays the mini episode's nine levels by taps (its boards teach no booster); the third, sixth and
        // ninth wins give their rewards as the view shows after them, the ninth completes the mini episode.
        [Fact]
        public void TheMiniEpisodesNineLevelsAreWonByTapsToTheirRewards()
        {
            // Disposing the Folder at the end of the using block stands in for the try/finally
            // with Game.DeleteFolder used by the other tests.
            using (var data = new Folder())
            {
                PlayTests.WinLevelsBefore(data.Path, 2);
                using (var session = Session.Start(dataPath: data.Path))
                {
                    var game = PlayTests.Services(session).GameStateService;
                    Game.Until(session, "IconMiniEpisode");
                    // Boost counts are taken before any mini-episode reward, so the end can check
                    // that the whole run added exactly one POLICE and one REWIND.
                    var police = game.GameState.boosts.GetBoostCount(Model.BoostType.POLICE);
                    var rewinds = game.GameState.boosts.GetBoostCount(Model.BoostType.REWIND);
                    session.Run("click IconMiniEpisode/Button");
                    Game.Until(session, "MiniEpisodeView", 5);
                    // Boards 3, 7, 10, 11, 13, 14, 21, 22 and 23 (TargetTests has their targets).
                    var levels = new[] { "2 2 2", "0 4 0 4", "5 0 5 0 0 0 0 5 5 5", "0 1 2 3 3 3", "3 1 0 3 3 0 1 3 3 3 1", "0 0 0 1 1 1", "0", "0", "1 2" };
                    // Index i belongs to win i+1: null means no reward popup may follow; otherwise
                    // the popup's quantities, in order, as Rewards reads them. Indexes 2, 5 and 8
                    // are the third, sixth and ninth wins.
                    var rewards = new[] { null, null, "x50", null, null, "x1", null, null, "x100 x1" };
                    for (var level = 0; level < levels.Length; level++)
                    {
                        var screen = session.Run("screen");
                        // The view may open the next level's start by itself, as the first test
                        // expects; only when it has not is the view's Play pressed.
                        if (!screen.Contains("LevelStartMiniEpisode ("))
                        {
                            session.Run("click MiniEpisodeView/ButtonPlayAnim/ButtonPlay");
                            screen = Game.Until(session, "LevelStartMiniEpisode", 5);
                        }
                        // Level labels count from 1, so loop index 0 is "Level 1".
                        Assert.Equal("Level " + (level + 1), PlayTests.TextOf(Game.Node(screen, "LevelStartMiniEpisode"), "Level"));
                        session.Run("click LevelStartMiniEpisode/MainWindow/ButtonPlayAnim/ButtonPlay");
                        // Index 5 is the sixth start: five starts have used all five fuels, so the
                        // no-fuel screen comes instead of the board.
                        if (level == 5)
                        {
                            // Five starts emptied the tank of five fuels: it refills one every half hour.
                            Game.Until(session, "NoFuelScreen", 5);
                            session.Run("click NoFuelScreen/MainWindow/ButtonOkAnim/ButtonOk");
                            // 9000 seconds are five half hours, 9000 / 1800 = 5, enough to refill
                            // all five fuels.
                            session.Run("seconds 9000");
                            Assert.Equal(5, game.GameState.stats.fuels);
                            // Closing the no-fuel screen left the view showing, so the view's Play
                            // and the level start's Play are pressed again to reach the board.
                            session.Run("click MiniEpisodeView/ButtonPlayAnim/ButtonPlay");
                            Game.Until(session, "LevelStartMiniEpisode", 5);
                            session.Run("click LevelStartMiniEpisode/MainWindow/ButtonPlayAnim/ButtonPlay");
                        }
                        // Up to ten seconds for the board, then five more for its entry before the
                        // arrows take taps.
                        screen = Game.Until(session, Arrow, 10);
                        session.Run("seconds 5");
                        // Arrow columns are read again for each level because the boards differ in
                        // width.
                        var arrows = PlayTests.Columns(session.Run("screen"));
                        foreach (var tap in levels[level].Split(' '))
                        {
                            PlayTests.Tap(session, arrows[int.Parse(tap)]);
                            session.Run("seconds 3");
                        }
                        // A long wait, since the longest sequences (eleven taps at index 4) take
                        // many seconds of driving before the win.
                        screen = Game.Until(session, "FinishLevelComplitedScreen", 90);
                        Assert.Equal("Level " + (level + 1) + " complete!", PlayTests.TextOf(screen, "Level"));
                        session.Run("click ButtonRetry");
                        screen = Game.Until(session, "MiniEpisodeView", 5);
                        session.Run("seconds 2");
                        screen = session.Run("screen");
                        // Lit stages are wins plus one, capped at 9: after the first win (level 0)
                        // 2, after the ninth (level 8) still 9.
                        Assert.Equal(Math.Min(level + 2, 9), Stages(screen).Length);
                        if (rewards[level] == null)
                        {
                            Assert.DoesNotContain("EventYourReward (", screen);
                            continue;
                        }
                        // Rewards gives the popup's quantities in order, e.g. "x100 x1" split into
                        // x100 and x1.
                        Assert.Equal(rewards[level].Split(' '), Rewards(screen));
                        session.Run("click EventYourReward/ButtonOkAnim/ButtonOk");
                        session.Run("seconds 2");
                    }
                    // After nine wins the mini episode is completed and its view keeps no Play
                    // button.
                    Assert.Equal(Model.MiniEpisodeState.Completed, game.GameState.miniEpisodeProgress.state);
                    Assert.Equal(police + 1, game.GameState.boosts.GetBoostCount(Model.BoostType.POLICE));
                    Assert.Equal(rewinds + 1, game.GameState.boosts.GetBoostCount(Model.BoostType.REWIND));
                    Assert.DoesNotContain("ButtonPlay (", Game.Node(session.Run("screen"), "MiniEpisodeView"));
                }
            }
        }

        /// <summary>
        /// MiniEpisodeWonUpTo leaves the third win recorded but not yet shown, so opening the view
        /// must give the x50 reward then; closing and opening the view again must give nothing
        /// more.
        /// </summary>
        [Fact]
        public void TheThirdWinsRewardIsGivenWhenTheViewShowsAndOnlyOnce()
        {
            var data = Game.NewFolder();
            try
            {
                MiniEpisodeWonUpTo(data, 3);
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "IconMiniEpisode");
                    var stats = PlayTests.Services(session).GameStateService.GameState.stats;
                    var coins = stats.coins;
                    session.Run("click IconMiniEpisode/Button");
                    var screen = Game.Until(session, "EventYourReward", 5);
                    Assert.Equal(new[] { "x50" }, Rewards(screen));
                    // The 50 coins are already added once the popup is found, not only after its
                    // OK.
                    Assert.Equal(coins + 50, stats.coins);
                    Assert.Equal(new[] { "Icon_Stage0", "Icon_Stage1", "Icon_Stage2", "Icon_Stage3" }, Stages(screen));
                    session.Run("click EventYourReward/ButtonOkAnim/ButtonOk");
                    session.Run("seconds 2");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("EventYourReward (", screen);
                    Assert.Contains("ButtonPlay (", Game.Node(screen, "MiniEpisodeView"));

                    // Closed and opened again: no second reward.
                    session.Run("click MiniEpisodeView/ButtonCloseAnim/ButtonClose");
                    // The map's icon returns after the view is closed; the same path is used to
                    // open the view a second time.
                    Game.Until(session, "IconMiniEpisode");
                    session.Run("click IconMiniEpisode/Button");
                    Game.Until(session, "MiniEpisodeView", 5);
                    session.Run("seconds 2");
                    Assert.DoesNotContain("EventYourReward (", session.Run("screen"));
                    // Coins unchanged since the first reward: the shown win is not paid twice.
                    Assert.Equal(coins + 50, stats.coins);
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        /// <summary>
        /// Levels before 10 won leave the player on the first episode's last level, with the next
        /// episode's strip, key and HUD key icon on the map.
        /// </summary>
        [Fact]
        public void WinningTheFirstEpisodesLastLevelFliesItsKeyOpensTheNextEpisodeAndGivesItsReward()
        {
            var data = Game.NewFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 10);
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "Level_10");
                    session.Run("seconds 2");
                    var screen = session.Run("screen");
                    // The next episode's strip above level 10: its banner and the key of episode 1; the HUD's key icon.
                    Assert.Equal("Harbour", PlayTests.TextOf(Game.Node(screen, "EpisodeBanner"), "Name"));
                    Assert.Equal("1", PlayTests.TextOf(Game.Node(screen, "EpisodeKey"), "Number"));
                    Assert.Contains("IconKeyWindow (", screen);
                    // The level past the episode's end stays closed until its key is earned.
                    Assert.False(PlayTests.IsOpen(screen, "Level_11"));

                    // The key icon tells how the next episode opens.
                    session.Run("click IconKeyWindow/IconDailySpin/IconDailySpin/Button");
                    // Clicking the key icon opens the TutorialDailySpin popup; its text is what is
                    // checked.
                    screen = Game.Until(session, "TutorialDailySpin", 5);
                    Assert.Equal("Finish the last level of this episode: its key opens the next one.", PlayTests.TextOf(screen, "BigDescriptionText"));
                    session.Run("click TutorialDailySpin/MainWindow/ButtonRetryAnim/ButtonRetry");
                    session.Run("seconds 2");
                    Assert.DoesNotContain("TutorialDailySpin (", session.Run("screen"));

                    PlayTests.OpenLevelFromMap(session, 10);
                    var arrows = PlayTests.Columns(session.Run("screen"));
                    // Level 10's two tire stacks of two hits each.
                    foreach (var column in new[] { 5, 0, 5, 0, 0, 0, 0, 5, 5, 5 })
                    {
                        PlayTests.Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    Game.Until(session, "FinishLevelComplitedScreen", 90);
                    var services = PlayTests.Services(session);
                    // Coins are read after the win but before the map, where the episode reward is
                    // given, so only its 100 should be added later.
                    var coins = services.GameStateService.GameState.stats.coins;
                    session.Run("click ButtonClose");

                    // Back on the map: the key flies to the HUD, then the episode's reward.
                    screen = Game.Until(session, "MapUnlockReward", 10);
                    var popup = Game.Node(screen, "MapUnlockReward");
                    Assert.Equal("Downtown", PlayTests.TextOf(popup, "EpizodName"));
                    Assert.Equal("Finished", PlayTests.TextOf(popup, "Description"));
                    Assert.Equal("x100", PlayTests.TextOf(popup, "Counter"));
                    // By the time the reward popup shows, the key has left the strip.
                    Assert.DoesNotContain("EpisodeKey (", screen);
                    // The player's episode has already moved from 1 to 2 when the reward popup
                    // shows.
                    Assert.Equal(2, services.EpisodeService.PlayerEpisode);

                    session.Run("click MapUnlockReward/MainWindow/ButtonOkAnim/ButtonOk");
                    session.Run("seconds 5");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("MapUnlockReward (", screen);
                    Assert.Equal(coins + 100, services.GameStateService.GameState.stats.coins);
                    // coins + 100 is added as numbers before + "" makes a string: 340 coins give
                    // "440", not "340100".
                    Assert.Equal(coins + 100 + "", PlayTests.TextOf(Game.Node(screen, "CoinTop"), "Counter"));
                    // Episode 2 is the last: no strip, key or key icon is left; level 11 is open with the avatar on it.
                    Assert.True(PlayTests.IsOpen(screen, "Level_11"));
                    Assert.Contains("PlayerMapAvatar", Game.Node(screen, "Level_11"));
                    Assert.DoesNotContain("EpisodeBanner (", screen);
                    Assert.DoesNotContain("EpisodeKey (", screen);
                    Assert.DoesNotContain("IconKeyWindow (", screen);
                    // The camera went up the map; the map takes taps again: level 11 opens its start.
                    Assert.True(UnityEngine.Camera.main.transform.position.y > 5, "camera at " + UnityEngine.Camera.main.transform.position.y);
                    // The map is dragged and left a second to settle, and Level_11's position is
                    // read from the new dump, so the tap lands where the node now is.
                    session.Run("drag 0 6 0 16");
                    session.Run("seconds 1");
                    PlayTests.Tap(session, PlayTests.Positions(session.Run("screen"), "Level_11")[0]);
                    screen = Game.Until(session, "LevelStart", 5);
                    Assert.Equal("Level 11", PlayTests.TextOf(screen, "Level"));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        /// <summary>
        /// Counter-case to the episode-end test: winning level 9 keeps the player in episode 1,
        /// with the strip, key and key icon still shown and no coins added on the map.
        /// </summary>
        [Fact]
        public void WinningALevelBeforeTheEpisodesLastBringsNoKeyNorRewardAndTheStripStays()
        {
            var data = Game.NewFolder();
            try
            {
                PlayTests.WinLevelsBefore(data, 9);
                using (var session = Session.Start(dataPath: data))
                {
                    PlayTests.OpenLevelFromMap(session, 9);
                    // Level 9 teaches the clown first (its free use from the left edge's arrow), then the red line in front
                    // of the ambulance crashes and it drives out.
                    session.Run("click TutorialPopup/MainWindow/ButtonPlayAnim/ButtonPlay");
                    session.Run("seconds 3");
                    session.Run("click ButtonB");
                    session.Run("seconds 3");
                    var arrows = PlayTests.Columns(session.Run("screen"));
                    PlayTests.Tap(session, arrows[0]);
                    session.Run("seconds 4");
                    PlayTests.Tap(session, arrows[1]);
                    Game.Until(session, "FinishLevelComplitedScreen", 90);
                    var services = PlayTests.Services(session);
                    // Read after the win, before the map; equality later shows that the map gave
                    // no reward.
                    var coins = services.GameStateService.GameState.stats.coins;
                    session.Run("click ButtonClose");
                    Game.Until(session, "Level_10", 10);
                    session.Run("seconds 5");
                    var screen = session.Run("screen");
                    Assert.DoesNotContain("MapUnlockReward (", screen);
                    Assert.True(PlayTests.IsOpen(screen, "Level_10"));
                    Assert.Equal(1, services.EpisodeService.PlayerEpisode);
                    Assert.Equal("1", PlayTests.TextOf(Game.Node(screen, "EpisodeKey"), "Number"));
                    Assert.Contains("EpisodeBanner (", screen);
                    Assert.Contains("IconKeyWindow (", screen);
                    Assert.Equal(coins, services.GameStateService.GameState.stats.coins);
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        [Fact]
        public void ReachingLevelTwentyUnlocksTheGarageThenItsBarFillsWithPointsAndGivesABoosterCar()
        {
            var data = Game.NewFolder();
            try
            {
                // Levels before 19 won: the garage still shows its map lock and its unlock state
                // is below Full.
                PlayTests.WinLevelsBefore(data, 19);
                using (var session = Session.Start(dataPath: data))
                {
                    Game.Until(session, "Level_19");
                    session.Run("seconds 3");
                    var services = PlayTests.Services(session);
                    Assert.Contains("Map_Garage (", session.Run("screen"));
                    Assert.NotEqual(UnlockState.Full, services.UnlockService.Garage.State);

                    // Level 19 won by taps (the cars come in the same order each run): its six snowy tiles cleared.
                    var arrows = PlayTests.Columns(PlayTests.OpenLevelFromMap(session, 19));
                    // Fixed columns for level 19, three seconds each; the comment above notes that
                    // cars come in the same order on every run, which keeps this sequence valid.
                    foreach (var column in new[] { 5, 4, 3, 0, 1, 2, 2, 2, 2, 4, 4, 4, 0, 0, 0 })
                    {
                        PlayTests.Tap(session, arrows[column]);
                        session.Run("seconds 3");
                    }
                    Game.Until(session, "FinishLevelComplitedScreen", 90);
                    session.Run("click ButtonClose");
                    var screen = Game.Until(session, "BoosterTutorialScreen", 10);
                    Assert.Equal("Garage unlocked!", PlayTests.TextOf(screen, "Title"));
                    session.Run("click BoosterTutorialScreen/MainWindow/ButtonsOkAnim/ButtonOk");
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("BoosterTutorialScreen (", screen);
                    // The unlock popup's OK takes the garage's lock off the map and sets the state
                    // to Full.
                    Assert.DoesNotContain("Map_Garage (", screen);
                    Assert.Equal(UnlockState.Full, services.UnlockService.Garage.State);

                    // Level 20: the garage's tutorial, then the bar without its padlock.
                    var node = PlayTests.Positions(screen, "Level_20")[0];
                    PlayTests.Tap(session, node);
                    Game.Until(session, "LevelStart", 10);
                    session.Run("click ButtonPlay");
                    screen = Game.Until(session, "TutorialPopup", 10);
                    Assert.Equal("Crash cars to score points: they fill the garage bar.", PlayTests.TextOf(screen, "Description"));
                    session.Run("click TutorialPopup/MainWindow/ButtonPlayAnim/ButtonPlay");
                    session.Run("seconds 3");
                    screen = session.Run("screen");
                    Assert.DoesNotContain("TutorialPopup (", screen);
                    Assert.Contains("BoostBar (", screen);
                    Assert.DoesNotContain("Padlock (", Game.Node(screen, "BoostBar"));

                    var model = services.GameService.Model;
                    // The bar's fill image, found by its path in the scene; its fillAmount is
                    // compared with the score.
                    var fill = UnityEngine.GameObject.Find("BoostBar/Score/Scrollbar/Mask").GetComponent<UnityEngine.UI.Image>();
                    Assert.Equal(0f, fill.fillAmount);
                    // Cars crashed for points, until the bar of 150 points is full (level 20 has 18 moves).
                    var filled = false;
                    // At most 18 taps, level 20's moves; the loop stops early once a booster has
                    // been earned or the target is met.
                    for (var taps = 0; taps < 18 && model.HistoryModel.ExtraBoostsUsed == 0 && !model.TargetController.IsComplete(); taps++)
                    {
                        var before = model.ScoreController.RealScore;
                        // LongestLine chooses a board column and ArrowIndex turns it into a place
                        // in the dump's list of arrow columns.
                        PlayTests.Tap(session, PlayTests.Columns(screen)[ArrowIndex(model, LongestLine(model))]);
                        session.Run("seconds 4");
                        screen = session.Run("screen");
                        // Only checked while no booster is earned yet and the tap scored: 75
                        // points give 75 / 150 × 0.91 = 0.455, compared to three decimals.
                        if (model.HistoryModel.ExtraBoostsUsed == 0 && model.ScoreController.RealScore > before)
                        {
                            // The bar shows the points of the 150 a booster costs.
                            Assert.Equal(model.ScoreController.RealScore / 150f * BoostBarFill, fill.fillAmount, 3);
                            filled = true;
                        }
                    }
                    // filled proves that at least one scoring tap came before the booster, so the
                    // fill check above ran at least once.
                    Assert.True(filled, "no points before the booster");
                    Assert.Equal(1, model.HistoryModel.ExtraBoostsUsed);
                    Assert.True(model.ScoreController.RealScore >= 150);
                    // The booster is the next car; the bar starts again with the points above 150.
                    Assert.NotEqual(BoostType.NONE, model.ColorController.Get().type);
                    // The points above 150 carry over: 180 points give (180 − 150) / 150 × 0.91 =
                    // 0.182.
                    Assert.Equal((model.ScoreController.RealScore - 150) / 150f * BoostBarFill, fill.fillAmount, 3);
                    screen = Game.Until(session, "TutorialPopup", 5);
                    Assert.Equal("The bar is full: the garage sends you a free booster as your next car!", PlayTests.TextOf(screen, "Description"));
                    session.Run("click TutorialPopup/MainWindow/ButtonPlayAnim/ButtonPlay");
                    session.Run("seconds 2");
                    Assert.DoesNotContain("TutorialPopup (", session.Run("screen"));
                }
            }
            finally
            {
                Game.DeleteFolder(data);
            }
        }

        // The bar's fill when full (BoostBar.MaxFill).
        private const float BoostBarFill = 0.91f;

        // The column a player taps for the next car: where it makes the longest line of its kind (best on a car of its
        // kind), else the emptiest column.
        private static int LongestLine(IBoardModel model)
        {
            // The car about to be placed, whose colour the line rules use.
            var car = model.ColorController.Get();
            // Columns with a Landing below 0 are dropped. The rest are ordered by the line the car
            // would make, then with a car of its colour just below the landing row first (true
            // sorts before false in descending order), then by lowest Landing. First throws if no
            // column has a landing row.
            return Enumerable.Range(0, model.Dimension.x)
                .Where(x => TargetTests.Landing(model, x) >= 0)
                .OrderByDescending(x => TargetTests.LineAt(model, x, TargetTests.Landing(model, x), car.Color))
                .ThenByDescending(x => TargetTests.IsCar(model, x, TargetTests.Landing(model, x) - 1, car.Color))
                .ThenBy(x => TargetTests.Landing(model, x))
                .First();
        }

        // The place among the arrow tiles (from left to right) of the board's column x.
        private static int ArrowIndex(IBoardModel model, int x)
        {
            // Board columns that hold an arrow tile in any row, left to right; IndexOf gives x's
            // place among them, e.g. arrows in columns 1, 2 and 4 give 2 for x = 4, and -1 for a
            // column without an arrow.
            var columns = Enumerable.Range(0, model.Dimension.x)
                .Where(c => Enumerable.Range(0, model.Dimension.y).Any(r => model.ArrowModule.IsArrow(new Point(c, r)))).ToList();
            return columns.IndexOf(x);
        }

        // A player past level 1 whose mini episode's levels up to that one are won (the game's own mini episode
        // service counts each win and the view's showing after it), the last win not yet shown.
        private static void MiniEpisodeWonUpTo(string data, int level)
        {
            // The map progress is set first, so the session starts past level 1, where the mini
            // episode's icon appears.
            PlayTests.WinLevelsBefore(data, 2);
            using (var session = Session.Start(dataPath: data))
            {
                Game.Until(session, "IconMiniEpisode");
                var services = PlayTests.Services(session);
                // id 1 asserts the first mini episode is the one being set up.
                Assert.Equal(1, services.GameStateService.GameState.miniEpisodeProgress.id);
                // For level 3 the calls are Win, Shown, Win, Shown, Win: three wins and the last
                // one left unshown for the next session's view.
                for (var won = 1; won <= level; won++)
                {
                    services.MiniEpisode.Win();
                    if (won < level)
                    {
                        services.MiniEpisode.Shown();
                    }
                }
                // Saved before the session ends, so the next session on this folder starts from
                // this progress.
                services.GameStateService.Save();
            }
        }

        // From the map: the mini episode's icon, its view's play, its level start's play; waits until the board takes taps.
        private static void StartMiniEpisode(Session session)
        {
            // Each wait comes before its click, so a button is not clicked before its screen
            // exists; five seconds are allowed for each popup.
            Game.Until(session, "IconMiniEpisode");
            session.Run("click IconMiniEpisode/Button");
            Game.Until(session, "MiniEpisodeView", 5);
            session.Run("click MiniEpisodeView/ButtonPlayAnim/ButtonPlay");
            Game.Until(session, "LevelStartMiniEpisode", 5);
            session.Run("click LevelStartMiniEpisode/MainWindow/ButtonPlayAnim/ButtonPlay");
            Game.Until(session, Arrow);
            // Five seconds for the board's entry, after which arrow taps are taken.
            session.Run("seconds 5");
        }

        // The mini episode view's stage icons that are lit, in order.
        private static string[] Stages(string screen)
        {
            // The view's part of the dump is split into lines, trimmed, and each line starting
            // with Icon_Stage is cut at its first space to leave the node name.
            return Game.Node(screen, "MiniEpisodeView").Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Icon_Stage", StringComparison.Ordinal))
                .Select(l => l.Substring(0, l.IndexOf(' '))).ToArray();
        }

        // The quantities the reward popup shows, in order.
        private static string[] Rewards(string screen)
        {
            // Each line of the reward popup that starts with "Description (" gives the text
            // between its first and last double quotes, e.g. "x50" gives x50.
            var popup = Game.Node(screen, "EventYourReward").Split('\n').Select(l => l.Trim()).ToArray();
            return popup.Where(l => l.StartsWith("Description (", StringComparison.Ordinal))
                .Select(l => l.Substring(l.IndexOf('"') + 1, l.LastIndexOf('"') - l.IndexOf('"') - 1)).ToArray();
        }
    }
}
