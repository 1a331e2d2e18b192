/*
 * Declares the services that a holder of the application's service object can read, each through a
 * read-only property; ICarServices extends this interface with further services. The usings only
 * bring in the namespaces of these service types.
 */
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationFactoryService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.BoostService;
using Welnevan.Controller.Services.DataStoreService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.FlyerService;
using Welnevan.Controller.Services.Game;
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.LocalStorage;
using Welnevan.Controller.Services.MegaBoostService;
using Welnevan.Controller.Services.PoolService;
using Welnevan.Controller.Services.PrefabFactoryService;
using Welnevan.Controller.Services.ProcessService;
using Welnevan.Controller.Services.RenderTextureService;
using Welnevan.Controller.Services.SettingsService;
using Welnevan.Controller.Services.SpriteFactoryService;
using Welnevan.Controller.Services.TranslationServices;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Services.UnlockService;
using Welnevan.View;

namespace Welnevan.Controller.Services
{
    public interface IApplicationServices
    {
        IAnalyticsService AnalyticsService { get; }
        /// <summary>
        /// The property names do not always follow the type names: TranslationService is an
        /// ITranslator, and AnimationService is an ICarAnimationService.
        /// </summary>
        ITranslator TranslationService { get; }
        IGameStateService GameStateService { get; }
        IGameService GameService { get; }
        IAudioService AudioService { get; }
        ISettingsService SettingsService { get; }
        IEventService EventService { get; }
        IDataStoreService DataStoreService { get; }
        IPrefabFactoryService PrefabFactoryService { get; }
        ICarTweenService TweenService { get; }
        IPoolService PoolService { get; }
        /// <summary>
        /// A key-value store with plain and encrypted string accessors, declared by
        /// IPlayerPrefsService.
        /// </summary>
        IPlayerPrefsService PlayerPrefsService { get; }
        ICarView CarView { get; }
        ILayerService LayerService { get; }
        ISpriteFactoryService SpriteFactoryService { get; }
        ILocalStorageService LocalStorageService { get; }
        IUnlockService UnlockService { get; }
        IMegaBoostService MegaBoostService { get; }
        IBoostService BoostService { get; }
        IFlyerService FlyerService { get; }
        IProcessService ProcessService { get; }
        ICarAnimationService AnimationService { get; }
        IAnimationFactoryService AnimationFactoryService { get; }
        IBackgroundRenderer RendererBackground { get; }
        /// <summary>
        /// IsEditor is the only member that is a plain bool rather than a service.
        /// </summary>
        bool IsEditor { get; }
    }
}
