/*
 * Contract for the board's view side. It creates field views from field models, optionally scaled,
 * under the Fields transform. It gives view code access to tile creation, grid-to-world
 * positioning, pooling, prefabs, sprites, animation, tweening, layers, translation, audio,
 * analytics and flyers. It holds the current IBoardModel, which ReplaceModel swaps, along with the
 * game GUI view and a locker. It also offers one-shot visual calls for the car, moves left, the
 * banner, score and combo effects and the target icon.
 */
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View.Move;
using Welnevan.Controller.Utils.Locker;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using UnityEngine;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.Game.View
{
    public interface IBoardView : Initializable, Destroyable
    {
        /// <summary>
        /// CreateScaledField differs from this method only by the extra Vector2 scale.
        /// </summary>
        IFieldView CreateField(IFieldModel model);

        IFieldView CreateScaledField(IFieldModel fieldModel, Vector2 scale);

        Transform Fields { get; }

        ITileCreator TileCreator { get; }

        IPositionProvider PositionProvider { get; }

        Services.PoolService.IPoolService PoolService { get; }

        Services.PrefabFactoryService.IPrefabFactoryService PrefabFactoryService { get; }

        Services.AnimationService.ICarAnimationService AnimationService { get; }

        Services.SpriteFactoryService.ISpriteFactoryService SpriteFactoryService { get; }

        Services.EventService.IEventService EventService { get; }

        Services.TweenService.ICarTweenService TweenService { get; }

        Services.LayerService.ILayerService LayerService { get; }

        Services.AnimationFactoryService.IAnimationFactoryService AnimationFactoryService { get; }

        Services.TranslationServices.ITranslator TranslationService { get; }

        Services.AudioService.IAudioService AudioService { get; }

        Services.AnalyticsService.IAnalyticsService AnalyticsService { get; }
        
        Services.FlyerService.IFlyerService FlyerService { get; } 
        
        ICarView CarView { get; }
        
        ILocker Locker { get; }

        #region Factories

        /// <summary>
        /// FieldCreator is the only settable member of this interface, so the way field views are
        /// built can be replaced after setup.
        /// </summary>
        IFieldCreator FieldCreator { get; set; }

        #endregion

        
        IBoardModel Model { get; }
        
        IGameView GuiView { get; }
        
        bool IsGuiAnimationLock { get; }

        /// <summary>
        /// Swaps the model the view reads from, so Model can change during the view's lifetime.
        /// </summary>
        void ReplaceModel(IBoardModel model);
        
        
        void ShowCar(Car asset);
        
        void SpawnCar();

        void SetMovesLeft(int movesLeft);

        /// <summary>
        /// Takes a callback for when the banner is finished.
        /// </summary>
        void ShowBaner(System.Action onComplete);

        void ShowScoreFx(int score, string color, Vector2 position);
        
        /// <summary>
        /// Takes the same arguments as ShowScoreFx, plus a delay in seconds as a float.
        /// </summary>
        void ShowScoreFxDelayed(int score, string color, Vector2 position, float delay);
        
        void ShowComboFx(int comboCount);

        void AnimateTargetIcon();
    }
}
