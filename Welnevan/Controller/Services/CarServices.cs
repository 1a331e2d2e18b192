/*
 * Builds every game service in one constructor, in an order where each service that receives this
 * object finds the properties it reads already set, and then drives the services that run every
 * frame. Services wrapped in Add go into one list, which Update walks in the order they were
 * added, before input, gestures, the ticker and, in development builds, the dev service.
 * ApplicationPause and BackPressed go straight to the concrete AppStateService. The mini episode
 * and the contests refresh only when both the settings' content and the game state are present,
 * whichever of their two events comes second.
 */
using System.Collections.Generic;
using UnityEngine;
using Welnevan.Controller.Services.AbTestService;
using Welnevan.Controller.Services.Ads;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationFactoryService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.AppStateService;
using Welnevan.Controller.Services.AssetBundleService;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.AvatarService;
using Welnevan.Controller.Services.AwsService;
using Welnevan.Controller.Services.AwsService.Firehose;
using Welnevan.Controller.Services.BackService;
using Welnevan.Controller.Services.BoostService;
using Welnevan.Controller.Services.BranchService;
using Welnevan.Controller.Services.Currency;
using Welnevan.Controller.Services.DataStoreService;
using Welnevan.Controller.Services.DiscountsService;
using Welnevan.Controller.Services.EntranceService;
using Welnevan.Controller.Services.EpisodeService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.FacebookService;
using Welnevan.Controller.Services.FlyerService;
using Welnevan.Controller.Services.FreeBoostService;
using Welnevan.Controller.Services.FriendService;
using Welnevan.Controller.Services.FuelService;
using Welnevan.Controller.Services.FunnelService;
using Welnevan.Controller.Services.Game;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Controller.Services.GeastureService;
using Welnevan.Controller.Services.GeastureService.Factory;
using Welnevan.Controller.Services.HappeningService;
using Welnevan.Controller.Services.HttpService;
using Welnevan.Controller.Services.IapService;
using Welnevan.Controller.Services.InputService;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.LevelService;
using Welnevan.Controller.Services.LifeService;
using Welnevan.Controller.Services.LocalStorage;
using Welnevan.Controller.Services.MainThread;
using Welnevan.Controller.Services.MapService;
using Welnevan.Controller.Services.MeasureService;
using Welnevan.Controller.Services.MegaBoostService;
using Welnevan.Controller.Services.MiniEpisodeService;
using Welnevan.Controller.Services.NameService;
using Welnevan.Controller.Services.NativePopup;
using Welnevan.Controller.Services.OneSignalService;
using Welnevan.Controller.Services.PlayerService;
using Welnevan.Controller.Services.PlayService;
using Welnevan.Controller.Services.PoolService;
using Welnevan.Controller.Services.PopupService;
using Welnevan.Controller.Services.PrefabFactoryService;
using Welnevan.Controller.Services.ProcessService;
using Welnevan.Controller.Services.PromoService;
using Welnevan.Controller.Services.RankService;
using Welnevan.Controller.Services.RatingService;
using Welnevan.Controller.Services.RenderTextureService;
using Welnevan.Controller.Services.RequestService;
using Welnevan.Controller.Services.ReviewService;
using Welnevan.Controller.Services.RewardService;
using Welnevan.Controller.Services.SettingsService;
using Welnevan.Controller.Services.SlotFactory;
using Welnevan.Controller.Services.SpinService;
using Welnevan.Controller.Services.SpriteFactoryService;
using Welnevan.Controller.Services.SqlLiteService;
using Welnevan.Controller.Services.StarRaceService;
using Welnevan.Controller.Services.SupportService;
using Welnevan.Controller.Services.SynchronizeService;
using Welnevan.Controller.Services.TaskService;
using Welnevan.Controller.Services.TimeService;
using Welnevan.Controller.Services.TranslationServices;
using Welnevan.Controller.Services.TutorialService;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Services.UnlockService;
using Welnevan.Controller.Services.UpdateService;
using Welnevan.Controller.Services.URLBuilderService;
using Welnevan.Controller.Services.ViewService;
using Welnevan.View;

namespace Welnevan.Controller.Services
{
    /// <summary>
    /// The game's composition root: creates every service once, in the order in which their
    /// constructors reach each other, and ticks the services that run every frame.
    /// </summary>
    public class CarServices : ICarServices
    {
        /// <summary>
        /// Holds the services registered through Add, in registration order: MainThreadService
        /// first and GameService last. Update ticks them in that order.
        /// </summary>
        private readonly List<Updatable> updatables = new List<Updatable>();
        /// <summary>
        /// The same object as the AppStateService property, held as the class; ApplicationPause and
        /// BackPressed below call it through this field.
        /// </summary>
        private readonly AppStateService.AppStateService appStateService;
        /// <summary>
        /// Kept only in this field; no property exposes it.
        /// </summary>
        private readonly Crash.CrashService crashService;
        /// <summary>
        /// Stays null in release builds, so Update checks it before ticking.
        /// </summary>
        private readonly DevService.DevService devService;

        public ICarController Controller { get; private set; }
        public HttpService.Parameters Parameters { get; private set; }
        /// <summary>
        /// Always false for this composition root.
        /// </summary>
        public bool IsEditor { get { return false; } }

        public IEventService EventService { get; private set; }
        public IMainThreadService MainThreadService { get; private set; }
        public ILocalStorageService LocalStorageService { get; private set; }
        public ITimeService TimeService { get; private set; }
        public IPlayerPrefsService PlayerPrefsService { get; private set; }
        public CurrencyService Currency { get; private set; }
        public IAppStateService AppStateService { get; private set; }
        public IBackService BackService { get; private set; }
        public ITickerService TickerService { get; private set; }
        public IPrefabFactoryService PrefabFactoryService { get; private set; }
        public ILayerService LayerService { get; private set; }
        public IAnimationFactoryService AnimationFactoryService { get; private set; }
        public ICarTweenService TweenService { get; private set; }
        public IPoolService PoolService { get; private set; }
        public ISpriteFactoryService SpriteFactoryService { get; private set; }
        public IAudioService AudioService { get; private set; }
        public ICarAnimationService AnimationService { get; private set; }
        public IBackgroundRenderer RendererBackground { get; private set; }
        public IWwwService WwwService { get; private set; }
        public IHttpService HttpService { get; private set; }
        public IAssetBundleService AssetBundleService { get; private set; }
        public IMeasureService MeasureService { get; private set; }
        public ISettingsService SettingsService { get; private set; }
        public ITranslator TranslationService { get; private set; }
        public IFunnelService FunnelService { get; private set; }
        public IAnalyticsService AnalyticsService { get; private set; }
        public IAbTestService AbTestService { get; private set; }
        public IFlyerService FlyerService { get; private set; }
        public IDataStoreService DataStoreService { get; private set; }
        public IAwsService AwsService { get; private set; }
        public IAwsFirehoseService AwsFirehoseService { get; private set; }
        public ISqlLiteProvider SqlLiteService { get; private set; }
        public IGameStateService GameStateService { get; private set; }
        public IUnlockService UnlockService { get; private set; }
        public IEntranceService EntranceService { get; private set; }
        public IDiscountsService DiscountsService { get; private set; }
        public IIapService IapService { get; private set; }
        public ISynchronizeService SynchronizeService { get; private set; }
        public ICarFacebookService FacebookService { get; private set; }
        public IPlayerService PlayerService { get; private set; }
        public IFriendService FriendService { get; private set; }
        public IRequestService RequestService { get; private set; }
        public IRankService RankService { get; private set; }
        public IAvatarService AvatarService { get; private set; }
        public INameService NameService { get; private set; }
        public IBranchService BranchService { get; private set; }
        public IAdsService Ads { get; private set; }
        public ISupportService SupportService { get; private set; }
        public INativePopupService NativePopupService { get; private set; }
        public IReviewService ReviewService { get; private set; }
        public IRatingService RatingService { get; private set; }
        public ILifeService LifeService { get; private set; }
        public IFuelService Fuel { get; private set; }
        public IBoostService BoostService { get; private set; }
        public IFreeBoostService FreeBoostService { get; private set; }
        public IMegaBoostService MegaBoostService { get; private set; }
        public ILevelService LevelService { get; private set; }
        public IEpisodeService EpisodeService { get; private set; }
        public IRewardService RewardService { get; private set; }
        public ISpinService SpinService { get; private set; }
        public IPromoService PromoService { get; private set; }
        public IHappeningService HappeningService { get; private set; }
        public IStarRaceService StarRaceService { get; private set; }
        public IMiniEpisodeService MiniEpisode { get; private set; }
        public ITaskService TaskService { get; private set; }
        public ITutorialService TutorialService { get; private set; }
        public IOneSignalService OneSignalService { get; private set; }
        public IGeastureService GeastureService { get; private set; }
        public IInputService InputService { get; private set; }
        public IProcessService ProcessService { get; private set; }
        public IGameService GameService { get; private set; }
        public ISlotFactory SlotFactory { get; private set; }
        public ICarViewService ViewService { get; private set; }
        public ICarPopupService PopupService { get; private set; }
        public IPlayService PlayService { get; private set; }
        public IMapService MapService { get; private set; }
        public IUpdateService UpdateService { get; private set; }

        /// <summary>
        /// Reads ViewService on each access; before ViewService is assigned in the constructor,
        /// this throws a NullReferenceException.
        /// </summary>
        public ICarView CarView
        {
            get { return ViewService.CarView; }
        }

        public CarServices(ICarController controller)
        {
            Controller = controller;
            // Copied before any service is made, because AnalyticsService receives it and the
            // release check at the end of the constructor reads it.
            Parameters = controller.Parameters;

            EventService = new EventService.EventService();
            // Registered first, so it is ticked ahead of every other updatable each frame.
            MainThreadService = Add(new MainThreadService());
            LocalStorageService = new CarLocalStorageService();
            UpdateService = new UpdateService.UpdateService(this);
            TimeService = new TimeService.TimeService(this);
            PlayerPrefsService = new PlayerPrefsService();
            // Takes PlayerPrefsService, so it must come after it.
            Currency = new CurrencyService(PlayerPrefsService);
            // Assigns the interface property and the concrete field in one step, so both name the
            // same object.
            AppStateService = appStateService = new AppStateService.AppStateService(this);
            BackService = new BackService.BackService(this);
            // Gets TimeService at construction; Update then calls Tick on it with no delta.
            TickerService = new TickerService(TimeService);

            PrefabFactoryService = new PrefabFactoryService.PrefabFactoryService(this);
            LayerService = new LayerService.LayerService();
            AnimationFactoryService = new AnimationFactoryService.AnimationFactoryService();
            // Needs the AnimationFactoryService made on the line before.
            TweenService = Add(new CarTweenService(AnimationFactoryService));
            // Pool and sprite factory both take PrefabFactoryService, so they must follow it.
            PoolService = new PoolService.PoolService(PrefabFactoryService);
            SpriteFactoryService = new SpriteFactoryService.SpriteFactoryService(PrefabFactoryService);
            AudioService = new AudioService.AudioService(this);
            // Receives the main camera as CameraUtils finds it at this moment; a camera created
            // later is not handed to it here.
            AnimationService = Add(new CarAnimationService(PoolService, CameraUtils.main));
            RendererBackground = new BackgroundRenderer(this);

            WwwService = new WwwService(this);
            // Builds its own CarUrlBuilderService inline, which no property exposes, and needs
            // WwwService from the line before.
            HttpService = new HttpService.HttpService(new CarUrlBuilderService(this), WwwService);
            AssetBundleService = new AssetBundleService.AssetBundleService(this);
            MeasureService = new MeasureService.MeasureService(this);
            SettingsService = new SettingsService.SettingsService(this);
            TranslationService = new TranslationService(this);
            FunnelService = new FunnelService.FunnelService(this);
            // Gets the launch parameters and a wrapper built with the application's version
            // string.
            AnalyticsService = new AnalyticsService.AnalyticsService(this, Parameters, new GameAnalyticsWrapper(Application.version));
            AbTestService = new AbTestService.AbTestService(this);
            FlyerService = new FlyerService.FlyerService(this);
            FlyerService.Init();
            DataStoreService = new DataStoreService.DataStoreService(this);
            AwsService = new AwsService.AwsService(this);
            // the Cognito identity and the game state's dataset open in the background; synchronizations wait for them
            AwsService.Init();
            // DataStoreService, built above, is initialised only after AwsService and this service
            // have run Init.
            AwsFirehoseService = new AwsFirehoseService(this, new AwsFirehoseWrapper());
            // the telemetry's delivery (with a Firehose key and secret): the records wait in SQLite, a background runner sends them
            AwsFirehoseService.Init();
            // the telemetry session (when the launch parameters name a Firehose environment), then the device's record
            DataStoreService.Init();
            // Created after the telemetry session starts, and initialised at once.
            SqlLiteService = new SqlLiteService.SqlLiteService(this);
            // its tables, and the background runner that carries out its commands (ranks, scores to send)
            SqlLiteService.Init();
            // crashes and error logs go to the telemetry (DataStoreService.Crash)
            crashService = new Crash.CrashService(this);
            // Initialised last of the infrastructure, after DataStoreService, where its reports
            // go.
            crashService.Init();

            // Services that take this object from here on can read every infrastructure property
            // set above. Any property a constructor reads must already be assigned, or it is still
            // null.
            GameStateService = new GameStateService.GameStateService(this);
            UnlockService = new UnlockService.UnlockService(this);
            // Takes no arguments, so its place in the order does not matter.
            EntranceService = new EntranceService.EntranceService();
            DiscountsService = new DiscountsService.DiscountsService(this);
            IapService = new IapService.IapService(this);
            SynchronizeService = new SynchronizeService.SynchronizeService(this);
            FacebookService = new FacebookService.FacebookService(this);
            PlayerService = new PlayerService.PlayerService(this);
            FriendService = new FriendService.FriendService(this);
            RequestService = new RequestService.RequestService(this);
            RankService = new RankService.RankService(this);
            AvatarService = new AvatarService.AvatarService(this);
            NameService = new NameService.NameService(this);
            BranchService = new BranchService.BranchService(this);
            // the deep-link session and the referral credits
            BranchService.Init();
            Ads = new AdsService(this);
            SupportService = new SupportService.SupportService(this);
            NativePopupService = new NativePopupService(this);
            ReviewService = new ReviewService.ReviewService(this);
            RatingService = new RatingService.RatingService(this);

            // The resource and timed services from here onward are registered for per-frame ticks
            // in the order written.
            LifeService = Add(new LifeService.LifeService(this));
            Fuel = Add(new FuelService.FuelService(this));
            BoostService = new BoostService.BoostService(this);
            FreeBoostService = Add(new FreeBoostService.FreeBoostService(this));
            MegaBoostService = Add(new MegaBoostService.MegaBoostService(this));
            LevelService = new LevelService.LevelService(this);
            EpisodeService = new EpisodeService.EpisodeService(this);
            RewardService = new RewardService.RewardService(this);
            SpinService = Add(new SpinService.SpinService(this));
            PromoService = Add(new PromoService.PromoService(this));
            HappeningService = Add(new HappeningService.HappeningService(this));
            StarRaceService = Add(new StarRaceService.StarRaceService(this));
            MiniEpisode = Add(new MiniEpisodeService.MiniEpisodeService(this));
            // the running mini episode is picked once the settings (its list) and the player's progress are there
            SettingsService.OnSettingsSet += RefreshMiniEpisode;
            // Both events call the same handler. The one that fires first finds the other half
            // missing and does nothing; the later one refreshes, and each further firing refreshes
            // again. Events raised during the constructors above reach no handler, since they came
            // before these subscriptions.
            GameStateService.OnGameStateSet += RefreshMiniEpisode;
            // so are the running happening and star race (their settings' Event and StarRace lists)
            SettingsService.OnSettingsSet += RefreshContests;
            GameStateService.OnGameStateSet += RefreshContests;
            TaskService = Add(new TaskService.TaskService(this));
            TutorialService = new TutorialService.TutorialService(this);
            // push: its tags follow the player's level, coins, lives, boosters and next free spin once the game state is set
            OneSignalService = new OneSignalService.OneSignalService(this, new OneSignalWrapper());

            // Built with a detector from the factory; it is ticked directly in Update rather than
            // through the list.
            GeastureService = new GeastureService.GeastureService(GeastureDetectorFactory.CreateGeastureDetector());
            InputService = new InputService.InputService();
            ProcessService = new ProcessService.ProcessService(this, new CarProcessProvider(this));
            // Gets the camera found at this moment and OnGameQuit as its quit callback. Registered
            // last, it is ticked after every other updatable.
            GameService = Add(new GameService(this, CameraUtils.main, OnGameQuit));
            SlotFactory = new SlotFactory.SlotFactory(this);
            ViewService = new CarViewService(this);
            // Takes the controller itself, not this object.
            PopupService = new CarPopupService(controller);
            PlayService = new PlayService.PlayService(this);
            MapService = new MapService.MapService(this);
            // a development build's dev menu, opened by the DevButton of the scene's logger overlay
            if (!Parameters.release)
            {
                // Init receives this object once every property above is set.
                devService = new DevService.DevService();
                devService.Init(this);
            }
        }

        /// <summary>
        /// With deltaTime 0.016, every listed service and the dev service get 0.016. After them,
        /// input and gestures update and the ticker ticks, none of which take the delta.
        /// </summary>
        public void Update(float deltaTime)
        {
            for (var i = 0; i < updatables.Count; i++)
            {
                updatables[i].Update(deltaTime);
            }
            InputService.Update();
            GeastureService.Update();
            TickerService.Tick();
            if (devService != null)
            {
                devService.Update(deltaTime);
            }
        }

        /// <summary>
        /// AppStateService passes on only real changes, so a repeated pause reaches no listener.
        /// </summary>
        public void ApplicationPause(bool paused)
        {
            appStateService.ApplicationPause(paused);
        }

        public void BackPressed()
        {
            appStateService.BackPressed();
        }

        /// <summary>
        /// Returns the same instance, so registering and assigning happen in one expression. Adding
        /// a service twice would tick it twice per frame.
        /// </summary>
        private T Add<T>(T service) where T : Updatable
        {
            updatables.Add(service);
            return service;
        }

        private void RefreshMiniEpisode()
        {
            // Both halves are needed: the settings' content and a game state that is not null.
            if (SettingsService.ContentSet && GameStateService.GameState != null)
            {
                MiniEpisode.Refresh();
            }
        }

        private void RefreshContests()
        {
            if (SettingsService.ContentSet && GameStateService.GameState != null)
            {
                // Happenings are refreshed before the star race.
                HappeningService.Refresh();
                StarRaceService.Refresh();
            }
        }

        // A game's end (GameService.DestroyActiveGame): the play manager logs it and its resource (lives, fuel) refreshes.
        private void OnGameQuit()
        {
            PlayService.OnGameQuit();
        }
    }
}
