/*
 * Turns gameplay, shop, map and launch moments into analytics calls on two channels. Resource,
 * design and error events go through IAnalyticsService using GameAnalytics flow types. Structured
 * events are built with AnalyticsEvent.Create plus ST1/ST2/ST3, Value and Parameter, then sent by
 * the HBI sender with Send or SendWithFBParams. GameStart stores the board and its target, and
 * GameLost, GameQuit, LevelConquered and LifeLost later read them for the target type and star
 * rating, falling back to TARGETS.Empty and 0 when unset. Several methods chain: GameLost and
 * GameQuit end in LifeLost, LifesFromRquest in LivesGainedFromFriend, and the ContinuesPack
 * purchase in ContinuesPackBought.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using HUF.Analytics.API;
using Welnevan.Controller.Services.IapService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Player;
using Welnevan.View;

namespace Welnevan.Controller.Services.AnalyticsService
{
    public class AnalyticsHelper : IAnalyticsHelper
    {
        /// <summary>
        /// Filled by GameStart from the board's target id. Readers here null-check it before use,
        /// falling back to TARGETS.Empty or skipping the win event, and the public setter lets
        /// callers replace it before the end-of-level events read it.
        /// </summary>
        public Target Target { get; set; }

        /// <summary>
        /// Item ids for the coin Sink event of a boost purchase. GetBoostPackItemId picks Clown for
        /// CLEAN and Police for POLICE, and JokerPackId is returned for every other type.
        /// </summary>
        public const string ClownPackId = "ClownPack";
        public const string PolicePackId = "PolicePack";
        public const string JokerPackId = "JokerPack";
        
        /// <summary>
        /// Design-event texts chosen by GetBoostPopupCompleteText with the same CLEAN / POLICE /
        /// anything-else split as the pack ids.
        /// </summary>
        public const string ClownPopupCompleteText = "PopupCompleteClown";
        public const string PolicePopupCompleteText = "PopupCompleteRadiowoz";
        public const string JokerPopupCompleteText = "PopupCompleteJoker";


        /// <summary>
        /// Indexed directly by BoostTease, so a BoostType with no entry here throws
        /// KeyNotFoundException rather than sending a default name. Note CLEAN maps to the Police
        /// text and POLICE to the Policecar text.
        /// </summary>
        readonly Dictionary<BoostType, string> BoostTypeToBoostTeaseEvent = new Dictionary<BoostType, string>
        {
            {BoostType.POLICE, "PolicecarTeaseView"},
            {BoostType.CLEAN, "PoliceTeaseView"},
            {BoostType.REWIND, "JokerTeaseView"},
            {BoostType.NONE, "RandomTeaseView"},
        };

        /// <summary>
        /// Event id used by EpisodeFinished.
        /// </summary>
        public const string EpisodeComplete = "EpisodeComplete";

        readonly IAnalyticsService AnalyticsService;
        readonly ICarServices Services;
        readonly IPricesBackup PricesBackup;
        readonly IHBISender HBI;

        /// <summary>
        /// Stays null until GameStart runs. The end-of-level methods test it before asking
        /// LevelService for a star count.
        /// </summary>
        private Board Board = null;

        public AnalyticsHelper(ICarServices services,
                               IAnalyticsService analyticsService,
                               IHBISender hbi)
        {
            this.Services = services;
            this.AnalyticsService = analyticsService;
            // Built here from the player prefs service rather than passed in like the other
            // collaborators.
            this.PricesBackup = new PricesBackup(this.Services.PlayerPrefsService);
            this.HBI = hbi;
        }

        public void GameStart(int currentLife, int currentCoins, Board board)
        {
            // Stars are looked up only for positions above zero, so position 0 or a negative
            // position reports a rating of 0.
            int rating = board.position > 0 ? this.Services.LevelService.GetStarCount(board.position) : 0;
            this.Board = board;
            // Looked up by the board's target id. The later null checks on Target cover the case
            // where no target comes back.
            this.Target = this.Services.SettingsService.FindTarget(board.BoardData.Target.Id);

            // Both Source events carry the current totals, not a change. For example, starting
            // with 5 lives and 300 coins sends Life 5 and Coins 300, both tagged Game / "Start".
            this.AnalyticsService.ResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Source,
                GaCurrency.Life.ToString(),
                currentLife,
                GaItemType.Game.ToString(),
                "Start"
            );

            this.AnalyticsService.ResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Source,
                GaCurrency.Coins.ToString(),
                currentCoins,
                GaItemType.Game.ToString(),
                "Start"
            );

            // ST2 is null when no target was found. Score is a fixed 0 because nothing has been
            // scored at the start.
            this.HBI.Send(AnalyticsEvent.Create("game_started")
                          .ST1("gameplay")
                          .ST2(this.Target != null ? this.Target.Type.ToString() : null)
                          .Value(rating)
                          .Parameter("level", board.position)
                          .Parameter("moves_left", board.BoardData.Moves)
                          .Parameter("score", 0)
                         );
        }

        /// <summary>
        /// Sends a one-life Sink and a "lose" game_finished event. When isNotHappening is true it
        /// also sends life_lost afterwards, so the two HBI events arrive in that order.
        /// </summary>
        public void GameLost(bool isNotHappening)
        {
            TARGETS type = this.Target == null ? TARGETS.Empty : this.Target.Type;
            // Unlike GameStart, position 0 passes this test and is handed to LevelService; only
            // negative positions or a missing board give 0.
            int rating = this.Board == null || this.Board.position < 0 ? 0 : this.Services.LevelService.GetStarCount(this.Board.position);
            this.AnalyticsService.ResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Sink,
                GaCurrency.Life.ToString(),
                1,
                GaItemType.Play.ToString(),
                "LostGame"
            );

            // The level comes from GameService.Board, not the stored Board, so a board must be
            // loaded in GameService when this runs.
            AnalyticsEvent gameFinished = AnalyticsEvent.Create("game_finished")
                                                        .ST1("gameplay")
                                                        .ST2(type.ToString())
                                                        .ST3("lose")
                                                        .Value(rating)
                                                        .Parameter("level", this.Services.GameService.Board.position);
            // Moves left and score are attached only while a game model exists; otherwise the
            // event goes out with level and rating only.
            if (this.Services.GameService.Model != null)
            {
                gameFinished
                .Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                .Parameter("score", this.Services.GameService.Model.ScoreController.Score);
            }

            this.HBI.Send(gameFinished);

            if (isNotHappening)
            {
                this.LifeLost();
            }
        }

        /// <summary>
        /// Same shape as GameLost but with ST3 "terminate", no moves or score, and an unconditional
        /// life_lost event at the end.
        /// </summary>
        public void GameQuit()
        {
            TARGETS type = this.Target == null ? TARGETS.Empty : this.Target.Type;
            int rating = this.Board == null || this.Board.position < 0 ? 0 : this.Services.LevelService.GetStarCount(this.Board.position);
            this.AnalyticsService.ResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Sink,
                GaCurrency.Life.ToString(),
                1,
                GaItemType.Play.ToString(),
                "QuitGame"
            );

            this.HBI.Send(AnalyticsEvent.Create("game_finished")
                          .ST1("gameplay")
                          .ST2(type.ToString())
                          .ST3("terminate")
                          .Value(rating)
                          .Parameter("level", this.Services.GameService.Board.position));

            this.LifeLost();
        }

        public void Refill(int lifesRefilled)
        {
            this.AnalyticsService.ResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Source,
                GaCurrency.Life.ToString(),
                lifesRefilled,
                GaItemType.Refill.ToString(),
                "Refill"
            );

            // The level falls back to the saved player progress level when no board is loaded, so
            // refills can be reported from the map.
            this.HBI.Send(AnalyticsEvent.Create("lives_gained")
                          .ST1("lives")
                          .ST2("refill")
                          .Value(lifesRefilled)
                          .Parameter("level",
                                     this.Services.GameService.Board != null
                                     ? this.Services.GameService.Board.position
                                     : this.Services.GameStateService.GameState.playerProgress.Level)
                         );
        }

        /// <summary>
        /// Records the lives as a GameAnalytics Source with item type Request, then sends the
        /// lives_gained HBI event through LivesGainedFromFriend.
        /// </summary>
        public void LifesFromRquest(int count)
        {
            this.AnalyticsService.ResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Source,
                GaCurrency.Life.ToString(),
                count,
                GaItemType.Request.ToString(),
                "Request"
            );

            this.LivesGainedFromFriend(count);
        }

        /// <summary>
        /// Pairs a lives Source with a coin Sink under one item id built from the count. For
        /// example, count 5 with cost 90 gives Source Life 5 and Sink Coins 90, both as
        /// "5LivesRefill", then a Buy/Lives design event valued 90.
        /// </summary>
        public void LifesPurchased(int count, int cost)
        {
            this.AnalyticsService.ResourceEvent(
                GAResourceFlowType.Source,
                GaCurrency.Life.ToString(),
                count,
                GaItemType.Purchase.ToString(),
                count + "LivesRefill"
            );

            this.AnalyticsService.ResourceEvent(
                GAResourceFlowType.Sink,
                GaCurrency.Coins.ToString(),
                cost,
                GaItemType.Refill.ToString(),
                count + "LivesRefill"
            );

            this.AnalyticsService.DesignEvent(cost, GaEvent.Buy, GaEvent.Lives, cost);
        }

        public void NoLifeWindowClose()
        {
            this.HBI.Send(AnalyticsEvent.Create("close")
                          .ST1("map")
                          .ST2("no_lives"));
        }

        /// <summary>
        /// Same pattern as LifesPurchased for fuel, but the coin Sink uses item type FuelRefill,
        /// for example "3FuelRefill" for count 3.
        /// </summary>
        public void FuelPurchased(int count, int cost)
        {
            this.AnalyticsService.ResourceEvent(
                GAResourceFlowType.Source,
                GaCurrency.Fuel.ToString(),
                count,
                GaItemType.Purchase.ToString(),
                count + "FuelRefill"
            );

            this.AnalyticsService.ResourceEvent(
                GAResourceFlowType.Sink,
                GaCurrency.Coins.ToString(),
                cost,
                GaItemType.FuelRefill.ToString(),
                count + "FuelRefill");

            this.AnalyticsService.DesignEvent(cost, GaEvent.Buy, GaEvent.Fuel, cost);
        }

        /// <summary>
        /// Only the coins gained are recorded, as a Source of pack.quantity keyed by the pack name;
        /// no coin spend is logged here.
        /// </summary>
        public void PackBought(ExchangePack pack)
        {
            this.AnalyticsService.ResourceEvent(
                GAResourceFlowType.Source,
                GaCurrency.Coins.ToString(),
                pack.quantity,
                GaItemType.Purchase.ToString(),
                pack.name
            );
        }

        /// <summary>
        /// Logs the popup, a coin Sink of pack.cost, three coin-spend design events and a per-level
        /// add-moves count, then the HBI purchase event via ContinuesPackBought.
        /// </summary>
        public void PackBought(ContinuesPack pack, int level, int continuesIndex, string popupName)
        {
            this.AnalyticsService.DesignEvent(popupName, GaEvent.Buy, pack.name);

            this.AnalyticsService.ResourceEvent(
                GAResourceFlowType.Sink,
                GaCurrency.Coins.ToString(),
                pack.cost,
                GaItemType.ContinuesPack.ToString(),
                "ContinuesPack"
            );

            this.AnalyticsService.DesignEvent(pack.cost, "CoinSpendLevel", level, pack.name);
            this.AnalyticsService.DesignEvent(pack.cost, GaEvent.Buy, GaEvent.AddMoves, pack.cost);
            this.AnalyticsService.DesignEvent(GaEvent.CoinsSink, "AdditionalMoves", 1, pack.cost);
            // continuesIndex is stored as one higher, so the first continue (index 0) is reported
            // as 1. The level is formatted with ToD4String to match the other level-keyed design
            // events.
            this.AnalyticsService.DesignEvent(GaEvent.AddMoves, level.ToD4String(), continuesIndex+1);

            this.ContinuesPackBought(pack);
        }

        /// <summary>
        /// The Sink item id comes from the pack type through GetBoostPackItemId, while the
        /// CoinSpendLevel event uses the pack's own name.
        /// </summary>
        public void PackBought(BoostPack pack, int level)
        {
            this.AnalyticsService.ResourceEvent(
                GAResourceFlowType.Sink,
                GaCurrency.Coins.ToString(),
                pack.cost,
                GaItemType.Boost.ToString(),
                this.GetBoostPackItemId(pack)
            );

            this.AnalyticsService.DesignEvent(pack.cost, "CoinSpendLevel", level, pack.name);
            this.AnalyticsService.DesignEvent(pack.cost, GaEvent.Buy, GaEvent.Boost, pack.type, pack.cost);
        }

        /// <summary>
        /// A paid spin is one coin Sink plus two design events, each carrying the spin cost.
        /// </summary>
        public void SpinBought(int cost)
        {
            this.AnalyticsService.ResourceEvent(
                GameAnalyticsSDK.GAResourceFlowType.Sink,
                GaCurrency.Coins.ToString(),
                cost,
                GaItemType.Spin.ToString(),
                "PaidSpin"
            );

            this.AnalyticsService.DesignEvent(GaEvent.CoinsSink.ToString(), "Spin", 1, cost);
            this.AnalyticsService.DesignEvent(cost, GaEvent.Buy, GaEvent.Spin);
        }

        /// <summary>
        /// Generic coin Source; the caller picks the item type and id, which are passed through
        /// unchanged.
        /// </summary>
        public void CoinsReward(int quantity, GaItemType itemType, string itemId)
        {
            this.AnalyticsService.ResourceEvent(
                GAResourceFlowType.Source,
                GaCurrency.Coins.ToString(),
                quantity,
                itemType.ToString(),
                itemId
            );
        }

        /// <summary>
        /// Same as CoinsReward but credits lives.
        /// </summary>
        public void LifeReward(int quantity, GaItemType itemType, string itemId)
        {
            this.AnalyticsService.ResourceEvent(
                GAResourceFlowType.Source,
                GaCurrency.Life.ToString(),
                quantity,
                itemType.ToString(),
                itemId
            );
        }

        /// <summary>
        /// Null or empty errors are dropped. Otherwise the three parts are joined with colons, for
        /// example "Shop:Load:timeout", and sent at Info severity.
        /// </summary>
        public void SendErrorInfoIfNotEmpty(string className, string methodName, string error)
        {
            if (!string.IsNullOrEmpty(error))
            {
                this.AnalyticsService.ErrorEvent(GAErrorSeverity.Info, className + ":" + methodName + ":" + error);
            }
        }

        public void BoostPopupComplete(BoostType boostType)
        {
            this.AnalyticsService.DesignEvent(GaEvent.BoostTutorial, this.GetBoostPopupCompleteText(boostType));
        }

        /// <summary>
        /// Sends design events for the coins and for each of the three boost counts, keyed by the
        /// index formatted with ToD4String. The HBI "win" event is sent only when a target was
        /// stored and reads the GameService model, so a level must still be loaded.
        /// </summary>
        public void LevelConquered(int index, GameState gs)
        {
            string indexd4 = index.ToD4String();
            int rating = this.Board == null || this.Board.position < 0 ? 0 : this.Services.LevelService.GetStarCount(this.Board.position);
            this.AnalyticsService.DesignEvent(gs.stats.coins, "LevelWonCoin", indexd4, gs.stats.coins);
            this.LevelConqueredBoost(gs, indexd4, BoostType.CLEAN, "LevelWonClown");
            this.LevelConqueredBoost(gs, indexd4, BoostType.POLICE, "LevelWonPolicecar");
            this.LevelConqueredBoost(gs, indexd4, BoostType.REWIND, "LevelWonJoker");

            if (this.Target != null)
            {
                this.HBI.Send(AnalyticsEvent.Create("game_finished")
                              .ST1("gameplay")
                              .ST2(this.Target.Type.ToString())
                              .ST3("win")
                              .Value(rating)
                              .Parameter("level", this.Services.GameService.Board.position)
                              .Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                              .Parameter("score", this.Services.GameService.Model.ScoreController.Score));
            }
        }

        /// <summary>
        /// The boost count is used both as the event value and as the last event part.
        /// </summary>
        void LevelConqueredBoost(GameState gs, string level, BoostType type, string eventName)
        {
            this.AnalyticsService.DesignEvent(gs.boosts.GetBoostCount(type), eventName, level, gs.boosts.GetBoostCount(type));
        }

        public void EpisodeFinished(int episode, int days)
        {
            // The day count is both the value and the last part of the EpisodeComplete event.
            this.AnalyticsService.DesignEvent(days, EpisodeComplete, episode, days);
        }

        public void BoostTease(int position, BoostType boostType)
        {
            this.AnalyticsService.DesignEvent("BoostTease", position, this.BoostTypeToBoostTeaseEvent[boostType]);
        }

        public void BoostEvent(BoostType type, BoostEventType eventType)
        {
            // The event id is "Boost" followed by the enum name of eventType. The boost part is
            // the friendly name, and the current play position is added.
            this.AnalyticsService.DesignEvent("Boost" + eventType.ToString(), GetFriendlyBoostName(type), this.Services.PlayService.Position);
        }

        /// <summary>
        /// Maps boosts to the names used in design events. Any other type falls back to its enum
        /// name, for example NONE gives "NONE".
        /// </summary>
        private string GetFriendlyBoostName(BoostType type)
        {
            switch (type)
            {
                case BoostType.CLEAN:
                    return "Clown";
                case BoostType.POLICE:
                    return "Radiowoz";
                case BoostType.REWIND:
                    return "Joker";
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// Any type other than CLEAN or POLICE, NONE included, yields the Joker text.
        /// </summary>
        private string GetBoostPopupCompleteText(BoostType boostType)
        {
            if (boostType == BoostType.CLEAN)
            {
                return ClownPopupCompleteText;
            }
            else if (boostType == BoostType.POLICE)
            {
                return PolicePopupCompleteText;
            }
            else
            {
                return JokerPopupCompleteText;
            }
        }

        /// <summary>
        /// Same split as the popup text: everything other than CLEAN or POLICE is reported as
        /// JokerPackId.
        /// </summary>
        private string GetBoostPackItemId(BoostPack pack)
        {
            if (pack.type == BoostType.CLEAN)
            {
                return ClownPackId;
            }
            else if (pack.type == BoostType.POLICE)
            {
                return PolicePackId;
            }
            else
            {
                return JokerPackId;
            }
        }

        /// <summary>
        /// A null happening is skipped silently and nothing is sent.
        /// </summary>
        public void Happening(Happening happening, string value)
        {
            if (happening != null)
            {
                this.AnalyticsService.DesignEvent(GaEvent.Events, happening.name, value);
            }
        }

        public void HappeningReset(Happening happening, HappeningProgress happeningProgress)
        {
            if (happening != null)
            {
                // Progress is reported one higher than stored, so current 2 is sent as 3. This
                // appears both as the value and as the last part.
                this.AnalyticsService.DesignEvent(happeningProgress.current + 1, GaEvent.Events,
                                                     happening.name, "ProgressReset", happeningProgress.current + 1);
            }
        }

        /// <summary>
        /// For the Default game type only the level string and a value of 0 are sent. Otherwise the
        /// event carries the happening name, or "none" when null. BuyLives omits the level part.
        /// </summary>
        public void PurchaseSource(GaPaymentSource source, int level, PlayService.GameType gameType, int happeningLevel, Happening happening)
        {
            if (gameType == PlayService.GameType.Default)
            {
                this.AnalyticsService.DesignEvent(GaEvent.PurchaseSource, source, level.ToD4String(), 0);
            }
            else
            {
                string happeningName = happening == null ? "none" : happening.name;
                // The happening board is resolved only when the happening has exactly five boards.
                // happeningLevel is treated as one-based, so 3 reads boards[2]; any other board
                // count gives "none".
                string happeningLevelString = (happening != null && happening.boards.Count == 5) ? happening.boards[happeningLevel - 1].ToD4String() : "none";
                if (source == GaPaymentSource.BuyLives)
                {
                    this.AnalyticsService.DesignEvent(GaEvent.PurchaseSource, GaEvent.Events, happeningName, source);
                }
                else
                {
                    this.AnalyticsService.DesignEvent(GaEvent.PurchaseSource, GaEvent.Events, happeningName, source, happeningLevelString);
                }
            }
        }

        public void MiniEpisode(MiniEpisode miniEpisode, string value)
        {
            // A null mini episode is skipped, as in Happening.
            if (miniEpisode != null)
            {
                this.AnalyticsService.DesignEvent(GaEvent.MiniEpisode, miniEpisode.name, value);
            }
        }

        public void MiniEpisodeStart(MiniEpisode miniEpisode, MiniEpisodeProgress progress)
        {
            if (miniEpisode != null)
            {
                // Logs the current progress under FuelSpent; nothing is sent when the mini episode
                // is null.
                this.AnalyticsService.DesignEvent(GaEvent.FuelSpent, miniEpisode.name, progress.current);
            }
        }

        /// <summary>
        /// coins_change is the negated cost, so a 90-coin boost is logged as -90. Board and model
        /// are read unchecked, so a level must be running.
        /// </summary>
        public void BoostPopupBuyEvent(BoostType boostType, int cost)
        {
            this.HBI.Send(AnalyticsEvent.Create("buy")
                          .ST1("gameplay")
                          .ST2(boostType.ToString())
                          .ST3("boost_window")
                          .Parameter("level", this.Services.GameService.Board.position)
                          .Parameter("coins_change", -cost)
                          .Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                         );
        }

        /// <summary>
        /// Event name comes from the caller. Level, moves and score are read from the loaded game,
        /// so this needs an active board and model.
        /// </summary>
        public void BoostPopupEvent(string name, BoostType boostType)
        {
            this.HBI.Send(AnalyticsEvent.Create(name)
                          .ST1("gameplay")
                          .ST2(boostType.ToString())
                          .ST3("boost_window")
                          .Parameter("level", this.Services.GameService.Board.position)
                          .Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                          .Parameter("score", this.Services.GameService.Model.ScoreController.Score)
                         );
        }

        /// <summary>
        /// Same fields as BoostPopupEvent but tagged ST3 "boost" for actual use rather than the buy
        /// window.
        /// </summary>
        public void BoostUsedEvent(string name, BoostType boostType)
        {
            this.HBI.Send(AnalyticsEvent.Create(name)
                          .ST1("gameplay")
                          .ST2(boostType.ToString())
                          .ST3("boost")
                          .Parameter("level", this.Services.GameService.Board.position)
                          .Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                          .Parameter("score", this.Services.GameService.Model.ScoreController.Score)
                         );
        }

        /// <summary>
        /// Shared by GameLost, GameQuit and direct callers. Moves and score are attached only when
        /// a model exists, but the level always reads GameService.Board.
        /// </summary>
        public void LifeLost()
        {
            TARGETS type = this.Target == null ? TARGETS.Empty : this.Target.Type;
            var lifeLostEvent = AnalyticsEvent.Create("life_lost")
                                              .ST1("gameplay")
                                              .ST2(type.ToString())
                                              .ST3("life")
                                              .Parameter("level", this.Services.GameService.Board.position);

            if (this.Services.GameService.Model != null)
            {
                lifeLostEvent.Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                .Parameter("score", this.Services.GameService.Model.ScoreController.Score);
            }

            this.HBI.Send(lifeLostEvent);
        }

        /// <summary>
        /// video_available is Ads.IsReady at send time, so it reflects ad availability when the
        /// window opens.
        /// </summary>
        public void DailySpinOpen()
        {
            this.HBI.Send(AnalyticsEvent.Create("open")
                          .ST1("map")
                          .ST2("daily_spin")
                          .Parameter("video_available", this.Services.Ads.IsReady())
                         );
        }

        public void DailySpinClose()
        {
            this.HBI.Send(AnalyticsEvent.Create("close")
                          .ST1("map")
                          .ST2("daily_spin")
                          .Parameter("video_available", this.Services.Ads.IsReady())
                         );
        }

        /// <summary>
        /// coins_change counts the prize only for coin rewards, so any other prize reports 0. With
        /// a null reward neither coins_change nor spin_prize is added.
        /// </summary>
        public void DailySpinClickedFree(SpinReward reward)
        {
            var spinWindow = AnalyticsEvent.Create("spin")
                                            .ST1("map")
                                            .ST2("daily_spin")
                                            .ST3("free")
                                            .Parameter("video_available", this.Services.Ads.IsReady());
            if (reward != null)
            {
                spinWindow.Parameter("coins_change", reward.Type == RewardType.COIN ? reward.quantity : 0)
                .Parameter("spin_prize", reward.Id);
            }

            this.HBI.Send(spinWindow);
        }

        /// <summary>
        /// The spin cost is subtracted from the prize. A 100-coin prize with cost 30 gives 70, and
        /// a non-coin prize gives -30; a null reward adds neither parameter.
        /// </summary>
        public void DailySpinClickedPaid(SpinReward reward, int cost)
        {
            var spinWindow = AnalyticsEvent.Create("spin")
                                           .ST1("map")
                                           .ST2("daily_spin")
                                           .ST3("pay")
                                           .Parameter("video_available", this.Services.Ads.IsReady());
            if (reward != null)
            {
                spinWindow.Parameter("coins_change", reward.Type == RewardType.COIN ? reward.quantity - cost : -cost)
                .Parameter("spin_prize", reward.Id);
            }

            this.HBI.Send(spinWindow);
        }

        /// <summary>
        /// The messages window events differ only in name: open, close and fb_fail all use ST1
        /// "map" and ST2 "messages_window".
        /// </summary>
        public void OpenMessageIconFromMap()
        {
            this.HBI.Send(AnalyticsEvent.Create("open")
                          .ST1("map")
                          .ST2("messages_window"));
        }

        public void CloseMessageIconFromMap()
        {
            this.HBI.Send(AnalyticsEvent.Create("close")
                          .ST1("map")
                          .ST2("messages_window"));
        }

        public void FailFacebookLoginInMessageWindowFromMap()
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_fail")
                          .ST1("map")
                          .ST2("messages_window"));
        }

        /// <summary>
        /// The add_lives popup events share ST1 "map" and ST2 "add_lives"; only the event name
        /// changes.
        /// </summary>
        public void AddLifePopupOpen()
        {
            this.HBI.Send(AnalyticsEvent.Create("open")
                          .ST1("map")
                          .ST2("add_lives"));
        }

        public void AddLifePopupClose()
        {
            this.HBI.Send(AnalyticsEvent.Create("close")
                          .ST1("map")
                          .ST2("add_lives"));
        }

        public void AddLifePopupFBFail()
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_fail")
                          .ST1("map")
                          .ST2("add_lives"));
        }

        public void AddLifeFbLogin()
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_login")
                          .ST1("map")
                          .ST2("add_lives"));
        }

        public void NoMoreLifesWindowOpen()
        {
            this.HBI.Send(AnalyticsEvent.Create("open")
                          .ST1("map")
                          .ST2("no_lives"));
        }

        /// <summary>
        /// coins_change is the negated refill cost. moves_left and level are added only when a
        /// model or board exists, so from the map the event holds just the amount and coin change.
        /// </summary>
        public void PurchaseLifeInNoMoreLifeWindow(int amount, int refillCost)
        {
            var lifeBought = AnalyticsEvent.Create("lives_purchase")
                                           .ST1("map")
                                           .ST2("no_lives")
                                           .Value(amount)
                                           .Parameter("coins_change", -refillCost);
            if (this.Services.GameService.Model != null)
            {
                lifeBought.Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count);
            }
            if (this.Services.GameService.Board != null)
            {
                lifeBought.Parameter("level", this.Services.GameService.Board.position);
            }
            this.HBI.Send(lifeBought);
        }

        public void NoMoreLifesWindowFBFail()
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_fail")
                          .ST1("map")
                          .ST2("no_lives"));
        }

        public void NoMoreLifesWindowClose()
        {
            this.HBI.Send(AnalyticsEvent.Create("close")
                          .ST1("map")
                          .ST2("no_lives"));
        }

        /// <summary>
        /// The event name is the caller's; the window tags are fixed.
        /// </summary>
        public void ShopWindowEvent(string name)
        {
            this.HBI.Send(AnalyticsEvent.Create(name)
                          .ST1("map")
                          .ST2("shop_window"));
        }

        public void OpenInviteFriendsOnMap()
        {
            this.HBI.Send(AnalyticsEvent.Create("branch_io_invite")
                          .ST1("map")
                          .ST2("hud"));
        }

        /// <summary>
        /// Only LevelStartSource.Default is tagged "click"; every other source is reported as
        /// "auto". The rating is the caller's value.
        /// </summary>
        public void LevelNWindowEvent(string name, LevelStartSource source, int rating)
        {
            if (source == LevelStartSource.Default)
            {
                this.HBI.Send(AnalyticsEvent.Create(name)
                              .ST1("map")
                              .ST2("level_window")
                              .ST3("click")
                              .Value(rating));
            }
            else
            {
                this.HBI.Send(AnalyticsEvent.Create(name)
                              .ST1("map")
                              .ST2("level_window")
                              .ST3("auto")
                              .Value(rating));
            }
        }

        /// <summary>
        /// The win and lose summary events read the level from GameService.Board, so they must be
        /// sent before the board is cleared.
        /// </summary>
        public void NextLevelSummaryScreenWon()
        {
            this.HBI.Send(AnalyticsEvent.Create("next_level")
                          .ST1("gameplay")
                          .ST2("summary")
                          .ST3("win")
                          .Parameter("level", this.Services.GameService.Board.position)
                         );
        }

        public void SummaryScreenWonFBFail()
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_fail")
                          .ST1("gameplay")
                          .ST2("summary")
                          .ST3("win")
                          .Parameter("level", this.Services.GameService.Board.position)
                         );
        }

        public void CloseSummaryScreenWon()
        {
            this.HBI.Send(AnalyticsEvent.Create("close")
                          .ST1("gameplay")
                          .ST2("summary")
                          .ST3("win")
                          .Parameter("level", this.Services.GameService.Board.position)
                         );
        }

        public void OneMoreTimeButtonLose()
        {
            this.HBI.Send(AnalyticsEvent.Create("retry")
                          .ST1("gameplay")
                          .ST2("summary")
                          .ST3("lose")
                          .Parameter("level", this.Services.GameService.Board.position)
                         );
        }

        public void CloseSummaryScreenLose()
        {
            this.HBI.Send(AnalyticsEvent.Create("close")
                          .ST1("gameplay")
                          .ST2("summary")
                          .ST3("lose")
                          .Parameter("level", this.Services.GameService.Board.position)
                         );
        }

        public void OptionsMapEvent(string name)
        {
            this.HBI.Send(AnalyticsEvent.Create(name)
                          .ST1("map")
                          .ST2("options")
                         );
        }

        /// <summary>
        /// Score is always read from the model, so this needs a running game. moves_left is added
        /// only for "retry" and "terminate".
        /// </summary>
        public void OptionsGameplayEvent(string name)
        {
            var eventInfo = AnalyticsEvent.Create(name)
                                          .ST1("gameplay")
                                          .ST2("options")
                                          .Parameter("score", this.Services.GameService.Model.ScoreController.Score);
            if (name == "retry" || name == "terminate")
            {
                eventInfo.Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count);
            }

            this.HBI.Send(eventInfo);
        }

        public void VideoAddsEvent(string reward, string networkName, string name)
        {
            // The name is prefixed, so "completed" becomes "video_completed". Value is fixed at 1,
            // and the level comes from saved progress rather than the board, so this works outside
            // gameplay.
            this.HBI.Send(AnalyticsEvent.Create("video_" + name)
                          .ST1("monetization")
                          .ST2(reward)
                          .ST3(networkName)
                          .Value(1)
                          .Parameter("level", this.Services.GameStateService.GameState.playerProgress.Level)
                         );
        }

        public void IAPPurchaseEvent(string id, string popup, string name, decimal value, string currency, int coins = 0, string transactionId = null)
        {
            var eventToSend = AnalyticsEvent.Create(name)
                                            .ST1("iap_purchase")
                                            .ST2(id)
                                            .ST3(popup)
                                            .Value(this.Services.Currency.ConvertToUsdCents(value, currency));

            // Both parameters are added together, so a transaction id with no coins still sends
            // coins_change 0, and coins without an id send a null transaction id.
            if (coins != 0 || transactionId != null)
            {
                eventToSend.Parameter("coins_change", coins)
                .Parameter("transaction_id", transactionId);
            }

            this.HBI.SendWithFBParams(eventToSend);
        }

        /// <summary>
        /// GDPR, launch, force-update, temp and focus events go through SendWithFBParams rather
        /// than Send.
        /// </summary>
        public void GdprPopupShow()
        {
            this.HBI.SendWithFBParams(AnalyticsEvent.Create("gdpr_displayed")
                                      .ST1("launch")
                                      .ST2("gdpr"));
        }

        public void GdprTermsAccepted()
        {
            this.HBI.SendWithFBParams(AnalyticsEvent.Create("gdpr_accepted")
                                      .ST1("launch")
                                      .ST2("gdpr"));
        }

        public void CloseNoMovesWindow()
        {
            this.HBI.Send(AnalyticsEvent.Create("close")
                          .ST1("gameplay")
                          .ST2("no_moves")
                          .ST3("lose")
                          .Parameter("level", this.Services.GameService.Board.position));
        }

        /// <summary>
        /// The name embeds the pack id, for example id "moves5" gives "offer_moves5_purchase".
        /// moves_left is a fixed 0 because the offer is bought from the no-moves window.
        /// </summary>
        public void ContinuesPackBought(ContinuesPack pack)
        {
            string packId = "offer_" + pack.Id + "_purchase";
            this.HBI.Send(AnalyticsEvent.Create(packId)
                          .ST1("gameplay")
                          .ST2("no_moves")
                          .ST3("lose")
                          .Value(pack.cost)
                          .Parameter("level", this.Services.GameService.Board.position)
                          .Parameter("coins_change", -pack.cost)
                          .Parameter("moves_left", 0)
                         );
        }

        public void OfferSelectedNoMovesWindow(string offer)
        {
            // Same naming scheme as ContinuesPackBought, with "_selected" in place of "_purchase".
            this.HBI.Send(AnalyticsEvent.Create("offer_" + offer + "_selected")
                          .ST1("gameplay")
                          .ST2("no_moves")
                          .ST3("lose")
                          .Parameter("level", this.Services.GameService.Board.position)
                         );
        }

        public void MapButtonClicked(int index)
        {
            // The value is the star count of the clicked index, not of the loaded board.
            this.HBI.Send(AnalyticsEvent.Create("pin_clicked")
                          .ST1("map")
                          .Value(this.Services.LevelService.GetStarCount(index))
                          .Parameter("level", index)
                         );
        }

        public void OpenBranchIOWindow(string popupParent)
        {
            this.HBI.Send(AnalyticsEvent.Create("open")
                          .ST1("map")
                          .ST2("branch_io_window")
                          .ST3(popupParent)
                         );
        }

        public void ClickInviteFriendsButton(string where)
        {
            // Here the caller's location goes into ST1, unlike the other branch_io_window events,
            // which fix it to "map".
            this.HBI.Send(AnalyticsEvent.Create("invite_button")
                          .ST1(where)
                          .ST2("branch_io_window")
                         );
        }

        public void CloseIOBranchWindow()
        {
            this.HBI.Send(AnalyticsEvent.Create("close")
                          .ST1("map")
                          .ST2("branch_io_window")
                         );
        }

        public void GameStartInSession()
        {
            this.HBI.SendWithFBParams(AnalyticsEvent.Create("launch_opened")
                                      .ST1("launch")
                                     );
        }

        public void Launch()
        {
            // ST2 is the literal text "null", not a null reference.
            this.HBI.SendWithFBParams(AnalyticsEvent.Create("launch")
                                      .ST1("launch")
                                      .ST2("null")
                                     );
        }

        public void FBRequestFriendsForLives(int livesAsked, string where)
        {
            var fbRequest = AnalyticsEvent.Create("fb_request")
                                          .ST1("map")
                                          .ST2(where)
                                          .Value(livesAsked);
            // Score is attached only while a game model exists, so requests sent from the map
            // carry just the lives count.
            if (this.Services.GameService.Model != null)
            {
                fbRequest.Parameter("score", this.Services.GameService.Model.ScoreController.Score);
            }

            this.HBI.Send(fbRequest);
        }

        public void FBLoginButtonClicked(string where, string popup)
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_login")
                          .ST1(where)
                          .ST2(popup)
                         );
        }

        /// <summary>
        /// The event name is the same in both branches; only ST1 switches between "map" and
        /// "gameplay".
        /// </summary>
        public void DisplayPopupToUnlockClicked(string popup, bool onMap = true)
        {
            if (onMap)
            {
                this.HBI.Send(AnalyticsEvent.Create(popup + "_clicked")
                              .ST1("map"));
            }
            else
            {
                this.HBI.Send(AnalyticsEvent.Create(popup + "_clicked")
                              .ST1("gameplay"));
            }
        }

        public void FeatureUnlocked(string feature)
        {
            // The feature name builds the event id and fills ST2, for example "spin" gives
            // "spin_unlocked".
            this.HBI.Send(AnalyticsEvent.Create(feature + "_unlocked")
                          .ST1("map")
                          .ST2(feature)
                          .ST3("tutorial")
                         );
        }

        public void FirstTutorialStepDisplay(int step)
        {
            // The step number is embedded in the name, for example step 1 gives
            // "step_1_displayed".
            this.HBI.Send(AnalyticsEvent.Create("step_" + step + "_displayed")
                          .ST1("gameplay")
                          .ST2("empty")
                          .ST3("tutorial")
                          .Parameter("level", this.Services.GameService.Board.position)
                          .Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                         );
        }

        public void ShowTargetTutorial(Board board)
        {
            // Name and ST2 come from the board argument, but level and moves come from
            // GameService, so the argument is expected to be the loaded board.
            this.HBI.Send(AnalyticsEvent.Create(board.name + "_instruction")
                          .ST1("gameplay")
                          .ST2(board.BoardData.Target.type)
                          .ST3("tutorial")
                          .Parameter("level", this.Services.GameService.Board.position)
                          .Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                         );
        }

        public void ShowAmbulanceTutorial()
        {
            this.HBI.Send(AnalyticsEvent.Create("ambulance_instruction")
                          .ST1("gameplay")
                          .ST2(TARGETS.Ambulance.ToString())
                          .ST3("tutorial")
                          .Parameter("level", this.Services.GameService.Board.position)
                          .Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                         );
        }

        public void ShowBoostTutorial(TARGETS target, BoostType boostType)
        {
            // Named from the boost enum, for example "POLICE_instruction", with the given target
            // type in ST2.
            this.HBI.Send(AnalyticsEvent.Create(boostType.ToString() + "_instruction")
                          .ST1("gameplay")
                          .ST2(target.ToString())
                          .ST3("tutorial")
                          .Parameter("level", this.Services.GameService.Board.position)
                          .Parameter("moves_left", this.Services.GameService.Model.MovesLeftController.Count)
                         );
        }

        public void SendOrDeclineLivesToFriends(string name, int lives)
        {
            // The caller's name distinguishes sending from declining. The level reads
            // GameService.Board, so a board must be loaded.
            this.HBI.Send(AnalyticsEvent.Create(name)
                          .ST1("lives")
                          .ST2("requests")
                          .ST3("request_in")
                          .Value(lives)
                          .Parameter("level", this.Services.GameService.Board.position)
                         );
        }

        public void LivesGainedFromFriend(int lives)
        {
            // Reached from LifesFromRquest as well as directly, and carries no level.
            this.HBI.Send(AnalyticsEvent.Create("lives_gained")
                          .ST1("lives")
                          .ST2("requests")
                          .ST3("requests_out")
                          .Value(lives)
                         );
        }

        public void StartRequestSession(int requests)
        {
            this.HBI.Send(AnalyticsEvent.Create("active_requests")
                          .ST1("lives")
                          .ST2("requests")
                          .ST3("requests_in")
                          .Value(requests)
                         );
        }

        public void ReviewEvent(string name)
        {
            // moves_left is always sent as 0 here.
            this.HBI.Send(AnalyticsEvent.Create(name)
                          .ST1("gameplay")
                          .ST2("rate_us")
                          .Parameter("moves_left", 0)
                         );
        }

        public void FBFriendInvitationFromOptions(string window)
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_invite")
                          .ST1("map")
                          .ST2(window)
                         );
        }

        public void OneMoreTimeFBFail()
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_fail")
                          .ST1("gameplay")
                          .ST2("summary")
                          .ST3("lose")
                          .Parameter("level", this.Services.GameService.Board.position)
                         );
        }

        public void FBInviteOneMoreTime()
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_invite")
                          .ST1("gameplay")
                          .ST2("summary")
                          .ST3("lose")
                         );
        }

        public void FBLoginSummary(string status)
        {
            this.HBI.Send(AnalyticsEvent.Create("fb_login")
                          .ST1("gameplay")
                          .ST2("summary")
                          .ST3(status)
                         );
        }

        public void ForceUpdatePopupDisplay()
        {
            this.HBI.SendWithFBParams(AnalyticsEvent.Create("force_update_displayed")
                                      .ST1("launch")
                                      .ST2("force_update"));
        }

        public void ForceUpdateButtonClicked()
        {
            this.HBI.SendWithFBParams(AnalyticsEvent.Create("force_update_clicked")
                                      .ST1("launch")
                                      .ST2("force_update"));
        }

        public void TempEvent(string name, string st1, string st2, string st3, long timeLeft, bool onMap)
        {
            // The name serves as both the event id and temp_event_id, and the onMap flag is stored
            // under the temp_gameplay parameter.
            this.HBI.SendWithFBParams(AnalyticsEvent.Create(name)
                                      .ST1(st1)
                                      .ST2(st2)
                                      .ST3(st3)
                                      .Parameter("temp_event_id", name)
                                      .Parameter("temp_event_time_left", timeLeft)
                                      .Parameter("temp_gameplay", onMap));
        }

        public void FocusLost(string place)
        {
            this.HBI.SendWithFBParams(AnalyticsEvent.Create("focus_lost")
                                      .ST1("focus")
                                      .ST2(place));
        }

        /// <summary>
        /// Same as DailySpinClickedFree but tagged "tutorial" and without the video_available
        /// parameter.
        /// </summary>
        public void TutorialSpin(SpinReward reward)
        {
            var spinWindow = AnalyticsEvent.Create("spin")
                                           .ST1("map")
                                           .ST2("daily_spin")
                                           .ST3("tutorial");
            if (reward != null)
            {
                spinWindow.Parameter("coins_change", reward.Type == RewardType.COIN ? reward.quantity : 0)
                .Parameter("spin_prize", reward.Id);
            }

            this.HBI.Send(spinWindow);
        }

        public void ForceUpdateEvent(string name)
        {
            // Name is the caller's, sent with Send rather than the FB-parameter variant the other
            // force-update events use.
            this.HBI.Send(AnalyticsEvent.Create(name)
                          .ST1("launch")
                          .ST2("force_update")
                         );
        }
    }
}
