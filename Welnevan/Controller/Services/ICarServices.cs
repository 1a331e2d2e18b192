/*
 * Declares the larger service set: ICarServices inherits every member of IApplicationServices and
 * adds many more, among them the controller, popups, views, input, HTTP and purchase services, and
 * the level, player and life services. Each member is a read-only property, so a holder can reach
 * any service but cannot replace one through this interface. The long list of usings only brings
 * in the namespaces of the service types.
 */
using Welnevan.Controller.Services.AbTestService;
using Welnevan.Controller.Services.Ads;
using Welnevan.Controller.Services.AppStateService;
using Welnevan.Controller.Services.AssetBundleService;
using Welnevan.Controller.Services.AvatarService;
using Welnevan.Controller.Services.AwsService;
using Welnevan.Controller.Services.BackService;
using Welnevan.Controller.Services.BranchService;
using Welnevan.Controller.Services.Currency;
using Welnevan.Controller.Services.DiscountsService;
using Welnevan.Controller.Services.EntranceService;
using Welnevan.Controller.Services.EpisodeService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.FreeBoostService;
using Welnevan.Controller.Services.FriendService;
using Welnevan.Controller.Services.FuelService;
using Welnevan.Controller.Services.FunnelService;
using Welnevan.Controller.Services.GeastureService;
using Welnevan.Controller.Services.HappeningService;
using Welnevan.Controller.Services.HttpService;
using Welnevan.Controller.Services.IapService;
using Welnevan.Controller.Services.InputService;
using Welnevan.Controller.Services.LevelService;
using Welnevan.Controller.Services.LifeService;
using Welnevan.Controller.Services.MainThread;
using Welnevan.Controller.Services.MapService;
using Welnevan.Controller.Services.MeasureService;
using Welnevan.Controller.Services.MiniEpisodeService;
using Welnevan.Controller.Services.NameService;
using Welnevan.Controller.Services.NativePopup;
using Welnevan.Controller.Services.PlayerService;
using Welnevan.Controller.Services.PlayService;
using Welnevan.Controller.Services.PopupService;
using Welnevan.Controller.Services.PromoService;
using Welnevan.Controller.Services.RankService;
using Welnevan.Controller.Services.RatingService;
using Welnevan.Controller.Services.RequestService;
using Welnevan.Controller.Services.ReviewService;
using Welnevan.Controller.Services.RewardService;
using Welnevan.Controller.Services.SlotFactory;
using Welnevan.Controller.Services.SpinService;
using Welnevan.Controller.Services.SqlLiteService;
using Welnevan.Controller.Services.StarRaceService;
using Welnevan.Controller.Services.SupportService;
using Welnevan.Controller.Services.SynchronizeService;
using Welnevan.Controller.Services.TaskService;
using Welnevan.Controller.Services.TimeService;
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Controller.Services.UpdateService;
using Welnevan.Controller.Services.ViewService;

namespace Welnevan.Controller.Services
{
    /// <summary>
    /// Because it extends IApplicationServices, code that takes ICarServices also reaches the
    /// tween, pool, audio and other members declared there without a cast.
    /// </summary>
    public interface ICarServices : IApplicationServices
    {
        ICarController Controller { get; }
        /// <summary>
        /// The launch configuration holds server URLs and keys; requests such as UpdateLevelRequest
        /// build their paths from its awsApi. The type is written with its HttpService namespace.
        /// </summary>
        HttpService.Parameters Parameters { get; }
        ICarPopupService PopupService { get; }
        ICarViewService ViewService { get; }
        /// <summary>
        /// The InputService implementation ticks its input controller only while it is active, so a
        /// flow that calls Deactivate must call Activate afterwards, or taps are never passed on.
        /// </summary>
        IInputService InputService { get; }
        IUpdateService UpdateService { get; }
        IStarRaceService StarRaceService { get; }
        ICarFacebookService FacebookService { get; }
        IIapService IapService { get; }
        IPlayService PlayService { get; }
        IRequestService RequestService { get; }
        IMapService MapService { get; }
        IMeasureService MeasureService { get; }
        ITimeService TimeService { get; }
        IHappeningService HappeningService { get; }
        ITutorialService TutorialService { get; }
        IDiscountsService DiscountsService { get; }
        IAwsService AwsService { get; }
        IPlayerService PlayerService { get; }
        ILifeService LifeService { get; }
        ISynchronizeService SynchronizeService { get; }
        IFreeBoostService FreeBoostService { get; }
        IEpisodeService EpisodeService { get; }
        IPromoService PromoService { get; }
        IFriendService FriendService { get; }
        ILevelService LevelService { get; }
        IRewardService RewardService { get; }
        ISpinService SpinService { get; }
        IBranchService BranchService { get; }
        /// <summary>
        /// IHttpService shares its name with the HttpService namespace, which also holds Parameters
        /// and request classes such as UpdateLevelRequest.
        /// </summary>
        IHttpService HttpService { get; }
        IFunnelService FunnelService { get; }
        IAssetBundleService AssetBundleService { get; }
        /// <summary>
        /// Fuel, MiniEpisode, Ads and Currency drop the Service suffix that the other members
        /// carry, so look for them by type name.
        /// </summary>
        IFuelService Fuel { get; }
        IMiniEpisodeService MiniEpisode { get; }
        IGeastureService GeastureService { get; }
        IAppStateService AppStateService { get; }
        IAbTestService AbTestService { get; }
        IAwsFirehoseService AwsFirehoseService { get; }
        IAdsService Ads { get; }
        IBackService BackService { get; }
        ISqlLiteProvider SqlLiteService { get; }
        ISlotFactory SlotFactory { get; }
        INameService NameService { get; }
        IReviewService ReviewService { get; }
        IEntranceService EntranceService { get; }
        ISupportService SupportService { get; }
        /// <summary>
        /// Typed by the class CurrencyService rather than an interface, as Parameters is, so code
        /// using it is bound to that class.
        /// </summary>
        CurrencyService Currency { get; }
        IMainThreadService MainThreadService { get; }
        IRatingService RatingService { get; }
        IAvatarService AvatarService { get; }
        /// <summary>
        /// ITickerService offers only AddAction, RemoveAction and Tick, a subset of the
        /// ITickerComponent calls.
        /// </summary>
        ITickerService TickerService { get; }
        IWwwService WwwService { get; }
        INativePopupService NativePopupService { get; }
        ITaskService TaskService { get; }
        IRankService RankService { get; }
    }
}
