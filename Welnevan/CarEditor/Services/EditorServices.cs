/*
 * Builds every editor service once in its constructor and exposes each through a read-only
 * property, so callers receive this object and reach one another through it. Construction order is
 * fixed: a service given other services or this object is built after them, and constructors that
 * take this can only rely on properties assigned on lines above their own. Four services are
 * registered through Add and receive Update's delta time each tick, in registration order; the
 * others are never ticked here.
 */
using System.Collections.Generic;
using Welnevan.CarEditor.Controller;
using Welnevan.CarEditor.Services.BoardEditorService;
using Welnevan.CarEditor.Services.Converter;
using Welnevan.CarEditor.Services.PopupService;
using Welnevan.CarEditor.Services.ViewService;
using Welnevan.Controller.Services;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationFactoryService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.BoostService;
using Welnevan.Controller.Services.DataStoreService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.FlyerService;
using Welnevan.Controller.Services.Game;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Controller.Services.HttpService;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.LocalStorage;
using Welnevan.Controller.Services.MegaBoostService;
using Welnevan.Controller.Services.PoolService;
using Welnevan.Controller.Services.PrefabFactoryService;
using Welnevan.Controller.Services.ProcessService;
using Welnevan.Controller.Services.RenderTextureService;
using Welnevan.Controller.Services.SettingsService;
using Welnevan.Controller.Services.SpriteFactoryService;
using Welnevan.Controller.Services.TimeService;
using Welnevan.Controller.Services.TranslationServices;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Services.UnlockService;
using Welnevan.Controller.Services.URLBuilderService;
using Welnevan.View;

namespace Welnevan.CarEditor.Services
{
    /// <summary>
    /// The level editor's composition root: the services the shared board code uses (as the game makes them, or
    /// their editor variants: no analytics, no player progress, unlimited boosts) and the editor's own (boards of the
    /// server, popups, views), each created once, in the order in which their constructors reach each other.
    /// </summary>
    public class EditorServices : IEditorServices
    {
        /// <summary>
        /// Filled only by Add during construction, so its contents and order are fixed afterwards:
        /// tween, animation, mega boost, then game service.
        /// </summary>
        private readonly List<Updatable> updatables = new List<Updatable>();

        public IEditorController Controller { get; private set; }
        public bool IsEditor { get { return true; } }

        public IEventService EventService { get; private set; }
        public ILocalStorageService LocalStorageService { get; private set; }
        public ITimeService TimeService { get; private set; }
        public IPlayerPrefsService PlayerPrefsService { get; private set; }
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
        public IURLBuilderService UrlBuilderService { get; private set; }
        public IHttpService HttpService { get; private set; }
        public ISettingsService SettingsService { get; private set; }
        public ITranslator TranslationService { get; private set; }
        public IAnalyticsService AnalyticsService { get; private set; }
        public IFlyerService FlyerService { get; private set; }
        public IDataStoreService DataStoreService { get; private set; }
        public IGameStateService GameStateService { get; private set; }
        public IUnlockService UnlockService { get; private set; }
        public IBoostService BoostService { get; private set; }
        public IMegaBoostService MegaBoostService { get; private set; }
        public IProcessService ProcessService { get; private set; }
        public IGameService GameService { get; private set; }
        public IBoardEditorService BoardEditorService { get; private set; }
        public IConverterService ConverterService { get; private set; }
        public IEditorViewService ViewService { get; private set; }
        public IEditorPopupService PopupService { get; private set; }

        /// <summary>
        /// Read through ViewService, which is assigned last in the constructor, so reading this
        /// before construction ends throws a NullReferenceException.
        /// </summary>
        public ICarView CarView
        {
            get { return ViewService.CarView; }
        }

        public EditorServices(IEditorController controller)
        {
            Controller = controller;

            // Event, storage, time and prefs come first, as they take no other services;
            // TimeService already receives this, with only Controller and the services above
            // assigned.
            EventService = new Welnevan.Controller.Services.EventService.EventService();
            LocalStorageService = new LocalStorageService();
            TimeService = new Welnevan.Controller.Services.TimeService.TimeService(this);
            PlayerPrefsService = new PlayerPrefsService();

            PrefabFactoryService = new Welnevan.Controller.Services.PrefabFactoryService.PrefabFactoryService();
            LayerService = new Welnevan.Controller.Services.LayerService.LayerService();
            AnimationFactoryService = new Welnevan.Controller.Services.AnimationFactoryService.AnimationFactoryService();
            // Add registers the tween service for Update and returns it unchanged, so the property
            // holds the same instance that is ticked.
            TweenService = Add(new CarTweenService(AnimationFactoryService));
            // Pool and sprite factories both take the prefab factory, so it must exist above them.
            PoolService = new Welnevan.Controller.Services.PoolService.PoolService(PrefabFactoryService);
            SpriteFactoryService = new Welnevan.Controller.Services.SpriteFactoryService.SpriteFactoryService(PrefabFactoryService);
            AudioService = new Welnevan.Controller.Services.AudioService.AudioService(this);
            AnimationService = Add(new CarAnimationService(PoolService, CameraUtils.main));
            RendererBackground = new BackgroundRenderer(this);

            // The network chain depends strictly downward: WwwService on TimeService, HttpService
            // on the URL builder and WwwService.
            WwwService = new WwwService(TimeService);
            UrlBuilderService = new EditorUrlBuilderService(this);
            HttpService = new Welnevan.Controller.Services.HttpService.HttpService(UrlBuilderService, WwwService);
            SettingsService = new Welnevan.Controller.Services.SettingsService.SettingsService(this);
            TranslationService = new TranslationService(this);
            // From here several services are editor variants built without arguments or with this,
            // in place of the game's analytics, data store, game state, unlock and boost services.
            AnalyticsService = new EditorAnalyticsService();
            FlyerService = new Welnevan.Controller.Services.FlyerService.FlyerService(false);
            DataStoreService = new EditorDataStoreService();

            GameStateService = new EditorGameStateService();
            UnlockService = new EditorUnlockService();
            BoostService = new EditorBoostService(this);
            MegaBoostService = Add(new EditorMegaBoostService());

            // ProcessService is the game's type paired with an editor provider; GameService
            // follows and is the last service registered for Update, with OnGameQuit as its quit
            // callback.
            ProcessService = new Welnevan.Controller.Services.ProcessService.ProcessService(this, new EditorProcessProvider(this));
            GameService = Add(new GameService(this, CameraUtils.main, OnGameQuit));
            // The editor's own services come last; ConverterService only stores this and reads
            // BoardEditorService and ViewService when called, so its position before ViewService
            // does not matter.
            BoardEditorService = new BoardEditorService.BoardEditorService(this);
            ConverterService = new ConverterService(this);
            ViewService = new EditorViewService(this);
            PopupService = new EditorPopupService(this);
        }

        /// <summary>
        /// Ticks the registered services by index with the same deltaTime, in registration order;
        /// the list never changes after construction, so the loop needs no copy.
        /// </summary>
        public void Update(float deltaTime)
        {
            for (var i = 0; i < updatables.Count; i++)
            {
                updatables[i].Update(deltaTime);
            }
        }

        /// <summary>
        /// Generic so the concrete type flows back for assignment to the interface property while
        /// the list keeps it as Updatable.
        /// </summary>
        private T Add<T>(T service) where T : Updatable
        {
            updatables.Add(service);
            return service;
        }

        // The game deactivates its map input here; the editor has no map: its screens are left by their buttons.
        private void OnGameQuit()
        {
        }
    }
}
