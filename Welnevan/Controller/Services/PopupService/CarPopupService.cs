/*
 * Creates, caches, shows and hides the game's popup dialogs. GetOrCreatPopup builds each concrete
 * popup type at most once through Activator, stores it in TypeToPopupMap, parents it under the
 * popup canvas and leaves it inactive. PreInit builds the loader, and Init builds most other
 * popups, preloads pooled objects and subscribes to GameFinishEvent. Each Show method picks a
 * concrete type, often from gatekeeper settings or service state, fetches the cached instance
 * through CreatePopup, which also appends it to ActivePopupsList, calls Build with the caller's
 * arguments and then activates it. Hide deactivates and destroys a popup and drops it from the
 * active list, but the instance stays cached for the next Show of its type.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.PoolService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Objects;
using Welnevan.Model.Tutorial;
using Welnevan.View;

namespace Welnevan.Controller.Services.PopupService
{
    public class CarPopupService : ICarPopupService, Initializable
    {
        /// <summary>
        /// Gives access to every service used here; its Services object is also the single
        /// constructor argument handed to each popup created by GetOrCreatPopup.
        /// </summary>
        private readonly ICarController Controller;

        /// <summary>
        /// Topmost popup is the entry appended most recently to ActivePopupsList, or null when the
        /// list is empty. Show calls append and Hide removes, so after the top popup is hidden the
        /// one shown before it becomes active again.
        /// </summary>
        public IBaseCarPopup ActivePopup
        {
            get
            {
                if (ActivePopupsList.Count > 0)
                {
                    return ActivePopupsList[ActivePopupsList.Count - 1];
                }

                return null;
            }
        }

        /// <summary>
        /// Pool keys requested once by PreloadAdditionalObjects at the end of Init. The list is
        /// public and mutable, so keys added before Init are preloaded too, while keys added
        /// afterwards are never requested here.
        /// </summary>
        public readonly List<string> ObjectsToPreload = new List<string>
        {
            "FriendsList",
            "CoinTop",
            "TipRect",
            "GameView",
            "RibbonPanel",
            "TutorialBlend",
            "DescriptionText",
            "ColorDescriptionText",
            "EmptyColorDescriptionText",
            "BigDescriptionText",
            "PlayText",
            "EmptyPlayText",
            "GarageTipRect"
        };

        /// <summary>
        /// Holds one popup instance per concrete type. It is filled by GetOrCreatPopup and never
        /// cleared in this class, so every Show of the same type reuses and rebuilds the same
        /// object, even after Hide has destroyed it.
        /// </summary>
        public readonly Dictionary<Type, IBaseCarPopup> TypeToPopupMap = new Dictionary<Type, IBaseCarPopup>();
        /// <summary>
        /// Popups in the order their Show methods were called. Because instances are shared per
        /// type, the same object can appear more than once if it is shown twice without a Hide in
        /// between.
        /// </summary>
        private readonly List<IBaseCarPopup> ActivePopupsList = new List<IBaseCarPopup>();

        /// <summary>
        /// Only stores the controller; no popup exists until PreInit or Init runs.
        /// </summary>
        public CarPopupService(ICarController controller)
        {
            this.Controller = controller;
        }

        /// <summary>
        /// Runs ahead of Init and creates only the loader popup, so ShowSplash can use the
        /// instance, inactive and parented to the canvas, before the other popups are built.
        /// </summary>
        public void PreInit()
        {
            GetOrCreatPopup<LoaderPopup>();
        }

        /// <summary>
        /// Eagerly constructs these types so later Show calls find them already cached. Types
        /// missing from this list, such as FuelConfirmPopup, RodoPopup, BuyFuelPopup, the promo
        /// lose popups and the Ftue popups, are constructed the first time their Show method runs.
        /// </summary>
        public void Init()
        {
            GetOrCreatPopup<DefaultLevelStartPopup>();
            GetOrCreatPopup<HardLevelStartPopup>();
            GetOrCreatPopup<TutorialPopup>();
            GetOrCreatPopup<FirstPaymentsPopup>();
            GetOrCreatPopup<SecPaymentsPopup>();
            GetOrCreatPopup<PaymentsConfirmPopup>();
            GetOrCreatPopup<BuyBoostPopup>();
            GetOrCreatPopup<BoostConfirmPopup>();
            GetOrCreatPopup<AskLifesPopup>();
            GetOrCreatPopup<NoLifesPopup>();
            GetOrCreatPopup<LifesConfirmPopup>();
            GetOrCreatPopup<FacebookFailPopup>();
            GetOrCreatPopup<ConnectPopup>();
            GetOrCreatPopup<QuitLevelPopup>();
            GetOrCreatPopup<DefaultLevelWinPopup>();
            GetOrCreatPopup<HardLevelWinPopup>();
            GetOrCreatPopup<DefaultLevelLosePopup>();
            GetOrCreatPopup<HardLevelLosePopup>();
            GetOrCreatPopup<SettingsPopup>();
            GetOrCreatPopup<BoostUnlockPopup>();
            GetOrCreatPopup<MechanicTutorialPopup>();
            GetOrCreatPopup<MessageCenterPopup>();
            GetOrCreatPopup<RequestAskPopup>();
            GetOrCreatPopup<FacebookInvitePopup>();
            GetOrCreatPopup<FacebookLogOutPopup>();
            GetOrCreatPopup<QuitAppPopup>();
            GetOrCreatPopup<ResetLevelPopup>();
            GetOrCreatPopup<NextCarTutorialPopup>();
            GetOrCreatPopup<EmptyTutorialPopup>();
            GetOrCreatPopup<GameLoaderPopup>();
            GetOrCreatPopup<SpinFreePopup>();
            GetOrCreatPopup<SpinAdsPopup>();
            GetOrCreatPopup<SpinRewardPopup>();
            GetOrCreatPopup<ReviewPopup>();
            GetOrCreatPopup<SimpleTutorialPopup>();
            GetOrCreatPopup<PromotionHorizontalPopup>();
            GetOrCreatPopup<PromotionVerticalPopup>();
            GetOrCreatPopup<PromotionCoinPopup>();
            GetOrCreatPopup<HappeningLevelLosePopup>();
            GetOrCreatPopup<HappeningLevelWinPopup>();
            GetOrCreatPopup<DefaultBuyContinuesPopup>();
            GetOrCreatPopup<HappeningBuyContinuesPopup>();
            GetOrCreatPopup<FirstTestBuyContinuesPopup>();
            GetOrCreatPopup<SecondTestBuyContinuesPopup>();
            GetOrCreatPopup<HappeningIntroPopup>();
            GetOrCreatPopup<EpisodeRewardPopup>();
            GetOrCreatPopup<StarRaceIntroPopup>();
            GetOrCreatPopup<TimedEventSetNamePopup>();
            GetOrCreatPopup<StarRaceRankingPopup>();
            GetOrCreatPopup<StarRaceResultPopup>();
            GetOrCreatPopup<StarRaceUnlockPopup>();
            GetOrCreatPopup<UniversalRewardPopup>();
            GetOrCreatPopup<RainbowPromotionPopup>();
            GetOrCreatPopup<FreeBoostIntroPopup>();
            GetOrCreatPopup<FreeBoostBuyPopup>();
            GetOrCreatPopup<MegaboostIntroPopup>();
            GetOrCreatPopup<MegaboostBuyPopup>();
            GetOrCreatPopup<AdsBuyContinuesPopup>();
            GetOrCreatPopup<InviteFriendsPopup>();
            GetOrCreatPopup<InvitedFriendsPopup>();
            GetOrCreatPopup<MiniEpisodeLevelWinPopup>();
            GetOrCreatPopup<MiniEpisodeLevelLosePopup>();
            GetOrCreatPopup<MiniEpisodeLevelStartPopup>();
            GetOrCreatPopup<NoFuelPopup>();
            GetOrCreatPopup<ForceUpdatePopup>();

            // Preloading follows popup creation, and the game-finish listener is added last, so
            // OnGameEnded can react only after Init has finished.
            PreloadAdditionalObjects();

            Controller.Services.EventService.AddListener<GameFinishEvent>(OnGameEnded);
        }

        public IBaseCarPopup ShowLevelStart(Board board, LevelStartSource source)
        {
            IBaseCarPopup popup = null;
            // IsHard is asked about board.position, so the popup matches the board being started
            // rather than PlayService's current position as in ShowLevelWin. Both variants receive
            // the same board and source.
            if (Controller.Services.LevelService.IsHard(board.position))
            {
                popup = CreatePopup<HardLevelStartPopup>()
                    .Build(board, source);
            }
            else
            {
                popup = CreatePopup<DefaultLevelStartPopup>()
                    .Build(board, source);
            }
            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// Resolves the variant in a fixed order: Happening games first, then the free-moves
        /// threshold, then ad eligibility, and last the gatekeeper's continuePopupType. The first
        /// matching rule wins.
        /// </summary>
        public IBaseCarPopup ShowBuyContinuesPopup()
        {
            IBaseCarPopup popup = null;

            // Happening games always get their own popup, whatever the level position.
            if (Controller.Services.PlayService.GameType == PlayService.GameType.Happening)
            {
                popup = CreatePopup<HappeningBuyContinuesPopup>().Build();
            }
            else if (Controller.Services.PlayService.Position < Controller.Services.SettingsService.GetGatekeeper().maxFreeMovesLevel)
            {
                // Below the gatekeeper's maxFreeMovesLevel the default popup is used. For example,
                // with maxFreeMovesLevel 20, position 12 lands here, while position 20 or higher
                // moves on to the ad check.
                popup = CreatePopup<DefaultBuyContinuesPopup>().Build();
            }
            else
            {
                // Past the threshold, ad eligibility is checked first; continuePopupType is read
                // only when ads are not eligible.
                if(Controller.Services.Ads.IsEligible())
                {
                    // The ad variant is offered only while ContinuesController.Index is 0. From
                    // index 1 on, the default popup is shown even when ads are eligible; for
                    // example, position 25 with index 0 gets AdsBuyContinuesPopup.
                    if (Controller.Services.GameService.Model.ContinuesController.Index > 0)
                    {
                        popup = CreatePopup<DefaultBuyContinuesPopup>().Build();
                    }
                    else
                    {
                        popup = CreatePopup<AdsBuyContinuesPopup>().Build();
                    }
                }
                else
                { 
                    // The gatekeeper picks a test variant here. Any value other than Bonus or
                    // SuperBonus falls back to the default popup.
                    var continuePopupType = Controller.Services.SettingsService.GetGatekeeper().continuePopupType;
                    switch (continuePopupType)
                    {
                        case ContinuePopupType.Bonus:
                            popup = CreatePopup<FirstTestBuyContinuesPopup>().Build();
                            break;
                        case ContinuePopupType.SuperBonus:
                            popup = CreatePopup<SecondTestBuyContinuesPopup>().Build();
                            break;
                        default:
                            popup = CreatePopup<DefaultBuyContinuesPopup>().Build();
                            break;
                    }
                }
            }

            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// The tutorial data and close callback go straight to Build, and activation is deferred
        /// like in most other Show methods.
        /// </summary>
        public IBaseCarPopup ShowTutorial(TutorialPopupData data, Action onClosed)
        {
            IBaseCarPopup popup = CreatePopup<TutorialPopup>()
                .Build(data, onClosed);

            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// Unlike most Show methods, this activates the game loader at once through ShowPopup
        /// instead of deferring it.
        /// </summary>
        public IBaseCarPopup ShowGameLoader()
        {
            IBaseCarPopup popup = CreatePopup<GameLoaderPopup>()
                .Build();

            ShowPopup(popup);

            return popup;
        }

        /// <summary>
        /// The gatekeeper's pricelistType chooses between the two payments layouts, and both
        /// receive the same source and callbacks. For a value that matches neither case, popup
        /// stays null and null is returned.
        /// </summary>
        public IBaseCarPopup ShowPayments(GaPaymentSource source, Action onSuccess, Action onFail)
        {
            IBaseCarPopup popup = null;
            var pricelist = Controller.Services.SettingsService.GetGatekeeper().pricelistType;
            switch (pricelist)
            {
                case PricelistType.Normal:
                    popup = CreatePopup<FirstPaymentsPopup>().Build(source, onSuccess, onFail);
                    break;
                case PricelistType.Boxes:
                    popup = CreatePopup<SecPaymentsPopup>().Build(source, onSuccess, onFail);
                    break;
            }

            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// Like the single-type Show methods that follow, this fetches the cached popup, rebuilds
        /// it with the caller's arguments and defers activation. The returned object is the shared
        /// cached instance, so a reference held across a later Show of the same type sees the newer
        /// Build.
        /// </summary>
        public IBaseCarPopup ShowPaymentsConfirm(Action onClose)
        {
            var popup = CreatePopup<PaymentsConfirmPopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowBuyBoost(BoostType type)
        {
            var popup = CreatePopup<BuyBoostPopup>().Build(type);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowBoostConfirm(BoostPack pack)
        {
            var popup = CreatePopup<BoostConfirmPopup>().Build(pack);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowAskLifes()
        {
            var popup = CreatePopup<AskLifesPopup>().Build();
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowNoLifes(Action onSuccess, Action onFail)
        {
            var popup = CreatePopup<NoLifesPopup>().Build(onSuccess, onFail);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowLifesConfirm(Action onClose)
        {
            var popup = CreatePopup<LifesConfirmPopup>().Build(onClose);
            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// FuelConfirmPopup is not created in Init, so the first call here also constructs it and
        /// moves it under the popup canvas.
        /// </summary>
        public IBaseCarPopup ShowFuelConfirm(Action onClose)
        {
            var popup = CreatePopup<FuelConfirmPopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowFacebookFail(Action onClose)
        {
            var popup = CreatePopup<FacebookFailPopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowConnect(ConnectPopupState state, Action onClose)
        {
            var popup = CreatePopup<ConnectPopup>().Build(state, onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowQuitLevel()
        {
            var popup = CreatePopup<QuitLevelPopup>().Build();
            ShowPopupNextFrame(popup);
            return popup;
        }

        /// <summary>
        /// The variant follows whether PlayService's current position is a hard level; no board
        /// argument is involved.
        /// </summary>
        public IBaseCarPopup ShowLevelWin()
        {
            IBaseCarPopup popup = null;
            if (Controller.Services.LevelService.IsHard(Controller.Services.PlayService.Position))
            {
                popup = CreatePopup<HardLevelWinPopup>().Build();
            }
            else
            {
                popup = CreatePopup<DefaultLevelWinPopup>().Build();
            }
            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// Two independent choices set the variant: hard or default level, and whether
        /// LevelLostPromoManager currently holds a PromoProduct. For example, a hard level with a
        /// product gives HardPromoLevelLosePopup, and a default level without one gives
        /// DefaultLevelLosePopup.
        /// </summary>
        public IBaseCarPopup ShowLevelLose(GameResultType result)
        {
            IBaseCarPopup popup = null;
            // The product is only tested for null here; it is not passed to the popup, which
            // receives just the result.
            bool isPromoAvailable = Controller.Services.PromoService.LevelLostPromoManager.PromoProduct != null;
            if (Controller.Services.LevelService.IsHard(Controller.Services.PlayService.Position))
            {
                if (isPromoAvailable)
                {
                    popup = CreatePopup<HardPromoLevelLosePopup>().Build(result);
                }
                else
                {
                    popup = CreatePopup<HardLevelLosePopup>().Build(result);
                }
            }
            else
            {
                if (isPromoAvailable)
                {
                    popup = CreatePopup<DefaultPromoLevelLosePopup>().Build(result);
                }
                else
                {
                    popup = CreatePopup<DefaultLevelLosePopup>().Build(result);
                }
            }
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowSettings()
        {
            var popup = CreatePopup<SettingsPopup>().Build();
            ShowPopupNextFrame(popup);
            return popup;
        }

        /// <summary>
        /// BoostTutorialPopup is not among the Init types, so its first call constructs it here.
        /// </summary>
        public IBaseCarPopup ShowBoostTutorial(TutorialType type, Action onClose)
        {
            var popup = CreatePopup<BoostTutorialPopup>().Build(type, onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowMechanicTutorial(string lockit, Action onClose)
        {
            var popup = CreatePopup<MechanicTutorialPopup>().Build(lockit, onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowBoostUnlock(BoostType type, Action onClose)
        {
            var popup = CreatePopup<BoostUnlockPopup>().Build(type, onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowMessageCenter()
        {
            var popup = CreatePopup<MessageCenterPopup>().Build();
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowRequestAsk(Action onClose)
        {
            var popup = CreatePopup<RequestAskPopup>().Build(onClose);
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowFacebookInvite(InviteSource source)
        {
            var popup = CreatePopup<FacebookInvitePopup>().Build(source);
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowFacebookLogOut()
        {
            var popup = CreatePopup<FacebookLogOutPopup>().Build();
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowQuitApp()
        {
            var popup = CreatePopup<QuitAppPopup>().Build();
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowResetLevel()
        {
            var popup = CreatePopup<ResetLevelPopup>().Build();
            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// The text key, flip flag and offset reach Build unchanged; this class does no positioning
        /// itself.
        /// </summary>
        public IBaseCarPopup ShowNextCarTutorial(string lockit, bool shouldFlip, Point offset)
        {
            var popup = CreatePopup<NextCarTutorialPopup>().Build(lockit, shouldFlip, offset);
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowEmptyTutorial(string lockitButton, string lockitDescription, bool shouldFlip, Point offset, Action onClose)
        {
            var popup = CreatePopup<EmptyTutorialPopup>().Build(lockitButton, lockitDescription, shouldFlip, offset, onClose);
            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// Returns the loader created in PreInit without calling Build and shows it at once. It is
        /// still appended to ActivePopupsList, so it counts toward ActivePopup and OnGameEnded like
        /// any other popup.
        /// </summary>
        public ILoaderPopup ShowSplash()
        {
            ILoaderPopup popup = CreatePopup<LoaderPopup>();
            ShowPopup(popup);
            return popup;
        }

        /// <summary>
        /// The gatekeeper's spinForAds flag chooses the ad or free spin popup, and both get the
        /// same close callback. ShowFreeSpin below skips this check.
        /// </summary>
        public IBaseCarPopup ShowSpin(Action onClose)
        {
            IBaseCarPopup popup;
            if (Controller.Services.SettingsService.GetGatekeeper().spinForAds)
            {
                popup = CreatePopup<SpinAdsPopup>().Build(onClose);
            }
            else
            {
                popup = CreatePopup<SpinFreePopup>().Build(onClose);
            }

            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowFreeSpin(Action onClose)
        {
            var popup = CreatePopup<SpinFreePopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowSpinReward(SpinResult result, SpinReward reward, Action onClose)
        {
            var popup = CreatePopup<SpinRewardPopup>().Build(result, reward, onClose);
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowReview()
        {
            var popup = CreatePopup<ReviewPopup>().Build();
            ShowPopupNextFrame(popup);

            return popup;
        }
        
        /// <summary>
        /// RodoPopup is constructed on its first call, since Init does not create it.
        /// </summary>
        public IBaseCarPopup ShowRodoPopup(Action onClose)
        {
            var popup = CreatePopup<RodoPopup>().Build(onClose);
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowSimpleTutorial(string lockitButton, string lockitDescription, Action onClose)
        {
            var popup = CreatePopup<SimpleTutorialPopup>().Build(lockitButton, lockitDescription, onClose);
            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// Only Horizontal, Coin and Rainbow have dedicated popups; every other popupType gets the
        /// vertical layout. promoProduct must be non-null because its popupType is read before
        /// anything else.
        /// </summary>
        public IBaseCarPopup ShowPromotion(PromoProduct promoProduct)
        {
            IBaseCarPopup popup = null;

            switch (promoProduct.popupType)
            {
                case PromoPopupType.Horizontal:
                    popup = CreatePopup<PromotionHorizontalPopup>().Build(promoProduct);
                    break;
                case PromoPopupType.Coin:
                    popup = CreatePopup<PromotionCoinPopup>().Build(promoProduct);
                    break;
                case PromoPopupType.Rainbow:
                    popup = CreatePopup<RainbowPromotionPopup>().Build(promoProduct);
                    break;
                default:
                    popup = CreatePopup<PromotionVerticalPopup>().Build(promoProduct);
                    break;
            }
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowHappeningLevelLose(GameResultType resultType)
        {
            var popup = CreatePopup<HappeningLevelLosePopup>().Build(resultType);
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowHappeningLevelWin()
        {
            var popup = CreatePopup<HappeningLevelWinPopup>().Build();
            ShowPopupNextFrame(popup);

            return popup;
        }

        /// <summary>
        /// The reward list and callback are handed to UniversalRewardPopup as given; this class
        /// does not inspect or copy them.
        /// </summary>
        public IBaseCarPopup ShowReward(List<NamedReward> rewards, Action onClose)
        {
            var popup = CreatePopup<UniversalRewardPopup>().Build(rewards, onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowHappeningIntro()
        {
            var popup = CreatePopup<HappeningIntroPopup>().Build();
            ShowPopupNextFrame(popup);

            return popup;
        }

        public IBaseCarPopup ShowEpisodeReward(Episode episode, Action onClose)
        {
            var popup = CreatePopup<EpisodeRewardPopup>().Build(episode, onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        /// <summary>
        /// The four Ftue popups are all built on first use. They differ only in type and in whether
        /// a description string is passed to Build.
        /// </summary>
        public IBaseCarPopup ShowFtueBottomModal(string description, Action onClose)
        {
            var popup = CreatePopup<FtueBottomModalPopup>().Build(description, onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowFtueBottomUnmodal(string description, Action onClose)
        {
            var popup = CreatePopup<FtueBottomUnmodalPopup>().Build(description, onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowFtueCenterModal(Action onClose)
        {
            var popup = CreatePopup<FtueCenterModalPopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowFtueBottomUmodalSmall(string description, Action onClose)
        {
            var popup = CreatePopup<FtueUnmodalSmallPopup>().Build(description, onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowMegaboostIntro(BoostType boostType)
        {
            IBaseCarPopup popup = CreatePopup<MegaboostIntroPopup>().Build(boostType);
            ShowPopupNextFrame(popup);
            return popup;
        }

        /// <summary>
        /// Build takes the close callback first and the megaboost second, the reverse of this
        /// method's parameter order. The callback defaults to null.
        /// </summary>
        public IBaseCarPopup ShowMegaboostBuy(Megaboost megaboost,Action OnColse=null)
        {
            IBaseCarPopup popup = CreatePopup<MegaboostBuyPopup>().Build(OnColse,megaboost);
            ShowPopupNextFrame(popup);
            return popup;
        }

        /// <summary>
        /// A positive BranchService.Credits value shows InvitedFriendsPopup, which is built with no
        /// arguments. onClose is therefore used only when credits are zero or less.
        /// </summary>
        public IBaseCarPopup ShowInviteFriends(Action onClose = null)
        {
            IBaseCarPopup popup;
            if (Controller.Services.BranchService.Credits > 0)
            {
                popup = CreatePopup<InvitedFriendsPopup>().Build();
            }
            else
            {
                popup = CreatePopup<InviteFriendsPopup>().Build(onClose);
            }
            
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowMiniEpisodeLevelWin()
        {
            var popup = CreatePopup<MiniEpisodeLevelWinPopup>().Build();
            ShowPopupNextFrame(popup);
            return popup;

        }

        public IBaseCarPopup ShowMiniEpisodeLevelLose(GameResultType result)
        {
            var popup = CreatePopup<MiniEpisodeLevelLosePopup>().Build(result);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowMiniEpisodeLevelStart(Board board)
        {
            var popup = CreatePopup<MiniEpisodeLevelStartPopup>().Build(board);
            ShowPopupNextFrame(popup);
            return popup;
        }

        /// <summary>
        /// When the gatekeeper's fuelRefillEnabled is set, BuyFuelPopup (built on first use) is
        /// shown instead of NoFuelPopup; both receive run and onFail.
        /// </summary>
        public IBaseCarPopup ShowNoFuel(Action run, Action onFail)
        {
            IBaseCarPopup popup = null;
            if (Controller.Services.SettingsService.GetGatekeeper().fuelRefillEnabled)
            {
                popup = CreatePopup<BuyFuelPopup>().Build(run, onFail);
            }
            else
            {
                popup = CreatePopup<NoFuelPopup>().Build(run, onFail);
            }
            ShowPopupNextFrame(popup);
            return popup;
        }

        /// <summary>
        /// Hides exactly the given instance. It is virtual, so a subclass can override it;
        /// OnGameEnded also goes through this method.
        /// </summary>
        public virtual void Hide(IBaseCarPopup popup)
        {
            HidePopup(popup);
        }

        /// <summary>
        /// Resolves the type through GetOrCreatPopup, so calling it for a type never created
        /// constructs an instance just to hide and destroy it. If the instance is listed twice in
        /// ActivePopupsList, only one entry is removed.
        /// </summary>
        public virtual void Hide<T>() where T : IBaseCarPopup
        {
            HidePopup(GetOrCreatPopup<T>());
        }
        
        /// <summary>
        /// GarageTutorialPopup is constructed on its first call here.
        /// </summary>
        public IBaseCarPopup ShowGarageTutorialPopup(Action onClose)
        {
            var popup = CreatePopup<GarageTutorialPopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowStarRaceIntro()
        {
            var popup = CreatePopup<StarRaceIntroPopup>().Build();
            ShowPopupNextFrame(popup);
            return popup;
        }
        
        public IBaseCarPopup ShowSetName(Action onClose)
        {
            var popup = CreatePopup<TimedEventSetNamePopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }
            
        public IBaseCarPopup ShowStarRaceRanking(Action onClose = null)
        {
            var popup = CreatePopup<StarRaceRankingPopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowStarRaceResults(Action onClose)
        {
            var popup = CreatePopup<StarRaceResultPopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;        
        }
            
        public IBaseCarPopup ShowStarRaceUnlockPopup(Action onClose)
        {
            var popup = CreatePopup<StarRaceUnlockPopup>().Build(onClose);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowFreeBoostIntro(BoostType boostType)
        {
            IBaseCarPopup popup = CreatePopup<FreeBoostIntroPopup>().Build(boostType);
            ShowPopupNextFrame(popup);
            return popup;
        }

        public IBaseCarPopup ShowFreeBoostBuy(Action onClose, FreeBoost freeBoost)
        {
            IBaseCarPopup popup = CreatePopup<FreeBoostBuyPopup>().Build(onClose,freeBoost);
            ShowPopupNextFrame(popup);
            return popup;
        }

        /// <summary>
        /// The analytics call fires as soon as the popup is requested, before the deferred
        /// activation makes it visible.
        /// </summary>
        public IBaseCarPopup ShowForceUpdate()
        {
            IBaseCarPopup popup = CreatePopup<ForceUpdatePopup>().Build();
            ShowPopupNextFrame(popup);
            Controller.Services.AnalyticsService.Helper.ForceUpdatePopupDisplay();
            return popup;
        }
        
        /// <summary>
        /// Passes ShowPopup as a callback to TweenService.CallOnFrame with 2 instead of activating
        /// now. The popup is already built and listed, so ActivePopup reports it before its
        /// GameObject is active.
        /// </summary>
        private void ShowPopupNextFrame(IBaseCarPopup popup)
        {
            Controller.Services.TweenService.CallOnFrame(2, (t) =>
            {
                ShowPopup(popup);
            });
        }

        /// <summary>
        /// Activation step shared by immediate and deferred shows. Popups without a GameObject are
        /// skipped, and UpdateAnimator runs only after SetActive has turned the object on.
        /// </summary>
        private void ShowPopup(IBaseCarPopup popup)
        {
            if (popup.GO != null)
            {
                popup.GO.SetActive(true);
                popup.UpdateAnimator();
            }
        }

        /// <summary>
        /// Ignores null. It deactivates the GameObject if there is one, calls the popup's own
        /// Destroy, then removes the first matching entry from ActivePopupsList.
        /// </summary>
        private void HidePopup(IBaseCarPopup popup)
        {
            if (popup != null)
            {
                if (popup.GO != null)
                {
                    popup.GO.SetActive(false);
                }
                // Destroy is called on the cached instance, which stays in TypeToPopupMap; the
                // next Show of this type reuses it and calls Build again.
                popup.Destroy();
                ActivePopupsList.Remove(popup);
            }
        }

        /// <summary>
        /// Every Show goes through here, so each call appends an entry to ActivePopupsList, even
        /// when the cached instance is already listed.
        /// </summary>
        private T CreatePopup<T>() where T : IBaseCarPopup
        {
            var popup = (IBaseCarPopup)GetOrCreatPopup<T>();
            ActivePopupsList.Add(popup);

            return (T)popup;
        }

        /// <summary>
        /// Lazy per-type factory used by Init, CreatePopup and Hide&lt;T&gt;. A cache hit returns
        /// the stored instance untouched; only a miss constructs, hides and reparents. Virtual, so
        /// a subclass can change how popups are obtained.
        /// </summary>
        protected virtual T GetOrCreatPopup<T>() where T : IBaseCarPopup
        {
            IBaseCarPopup popup = null;

            var type = typeof(T);
            if (!TypeToPopupMap.TryGetValue(type, out popup))
            {
                // CreateInstance runs before Add, and it needs a public constructor on T that
                // takes the services object. If no such constructor exists it throws
                // MissingMethodException and nothing is cached.
                TypeToPopupMap.Add(type, popup = (IBaseCarPopup)Activator.CreateInstance(type, Controller.Services));
                // A new popup is hidden and moved under the popup canvas. Passing false to
                // SetParent keeps its local position, rotation and scale relative to the canvas
                // instead of preserving its world placement.
                if (popup.GO != null)
                {
                    popup.GO.SetActive(false);
                    popup.GO.transform.SetParent(Controller.Services.LayerService.GetPopupCanvas(), false);
                }
            }

            return (T)popup;
        }

        /// <summary>
        /// Only the oldest entry, ActivePopupsList[0], is considered, not ActivePopup, and at most
        /// one popup is hidden per event. For example, with [QuitLevelPopup, SettingsPopup] listed,
        /// QuitLevelPopup is hidden and SettingsPopup becomes both first and active.
        /// </summary>
        private void OnGameEnded(GameFinishEvent e)
        {
            // Popups implementing IUnhideablePopup survive the game-finish event; an empty list is
            // checked first so index 0 is never read out of range.
            if (ActivePopupsList.Count > 0 && ActivePopupsList[0] is IUnhideablePopup == false)
            {
                Hide(ActivePopupsList[0]);
            }
        }

        /// <summary>
        /// Runs once from Init. It walks ObjectsToPreload in order, so every key is requested from
        /// the pool before any popup is shown.
        /// </summary>
        private void PreloadAdditionalObjects()
        {
            var pool = Controller.Services.PoolService;
            for (var i = 0; i < ObjectsToPreload.Count; ++i)
            {
                // Each named object is taken from the pool with GetObject and handed straight back
                // with SetObject, so nothing stays checked out after preloading.
                pool.SetObject(pool.GetObject(ObjectsToPreload[i], true));
            }
        }
    }
}
