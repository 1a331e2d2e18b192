/*
 * Presents one board. It maps cells to world space through PositionProvider, exposes the services
 * that the field and tile creators reach through it, and bridges to the on-screen GUI panel. The
 * constructor copies the services and builds the creators. Init attaches the event listeners, and
 * Destroy detaches them and hands tiles back to the pool. Score effects, ribbon car animations and
 * the moves counter are forwarded to the GUI view, with a score sound chosen by colour. Two flags
 * track an open popup and a running car ribbon animation, and together they form
 * IsGuiAnimationLock.
 */
using System;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.AnalyticsService;
using Welnevan.Controller.Services.AnimationFactoryService;
using Welnevan.Controller.Services.AnimationService;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.FlyerService;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.PoolService;
using Welnevan.Controller.Services.PrefabFactoryService;
using Welnevan.Controller.Services.SpriteFactoryService;
using Welnevan.Controller.Services.TranslationServices;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Controller.Utils.Locker;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View
{
    [LogAttributes("BoardView")]
    public class BoardView : IBoardView, Initializable, Destroyable
    {
        public IGameView GuiView { get; private set; }
        public IPositionProvider PositionProvider { get; private set; }
        public ITileCreator TileCreator { get; private set; }
        public IPoolService PoolService { get; private set; }
        public IPrefabFactoryService PrefabFactoryService { get; private set; }
        public ISpriteFactoryService SpriteFactoryService { get; private set; }
        public ICarAnimationService AnimationService { get; private set; }
        public ICarTweenService TweenService { get; private set; }
        public IEventService EventService { get; private set; }
        public ILayerService LayerService { get; private set; }
        public IAnimationFactoryService AnimationFactoryService { get; private set; }
        public ITranslator TranslationService { get; private set; }
        public IAudioService AudioService { get; private set; }
        public IAnalyticsService AnalyticsService { get; private set; }
        public IFlyerService FlyerService { get; private set; }
        public ICarView CarView { get; private set; }
        public Transform Fields { get; private set; }
        public ILocker Locker { get; private set; }
        public IFieldCreator FieldCreator { get; set; }
        public IBoardModel Model { get; private set; }

        /// <summary>
        /// True while a popup other than NONE is open, or while a ShowCar animation has not yet
        /// reported its clip as completed.
        /// </summary>
        public bool IsGuiAnimationLock
        {
            get { return isPopupActive || isGuiAnimating; }
        }

        private bool isPopupActive;
        private bool isGuiAnimating;
        private bool wasDestroyed;

        /// <summary>
        /// The Fields root, and the Background root made by TileCreator, are new scene objects
        /// owned by this view and removed in Destroy. PositionProvider is fixed to this rect and to
        /// the dimension of the model passed here; a later ReplaceModel changes Model but not this
        /// mapping.
        /// </summary>
        public BoardView(IGameView guiView, Rect viewRect, IBoardModel model, IApplicationServices services)
        {
            GuiView = guiView;
            PositionProvider = new PositionProvider(viewRect, model.Dimension);
            SetServices(services);
            Locker = new Welnevan.Controller.Utils.Locker.Locker();
            Fields = new GameObject("Fields").transform;
            FieldCreator = new FieldCreator(this);
            TileCreator = new TileCreator(this);
            ReplaceModel(model);
        }

        /// <summary>
        /// Subscriptions are made here rather than in the constructor. A view that is constructed
        /// but not yet initialised receives no car clip, car destroy or popup notifications.
        /// </summary>
        public void Init()
        {
            GuiView.RibbonPanel.Animator.CarInFrameClipCompleted += GuiViewCarInFrameClipCompleted;
            AddListeners();
        }
        
        public void ReplaceModel(IBoardModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Clears the GUI animation half of IsGuiAnimationLock, which ShowCar sets.
        /// </summary>
        private void GuiViewCarInFrameClipCompleted()
        {
            isGuiAnimating = false;
        }

        public IFieldView CreateField(IFieldModel fieldModel)
        {
            return FieldCreator.Create(fieldModel);
        }

        /// <summary>
        /// Shifts the field so that a piece covering several cells sits over its whole block. With
        /// field size 1 and scale (2, 3), x moves by +0.5 and y by -1, so the block grows right and
        /// down from the anchor cell. Scale (1, 1) leaves the position unchanged.
        /// </summary>
        public IFieldView CreateScaledField(IFieldModel fieldModel, Vector2 scale)
        {
            IFieldView field = CreateField(fieldModel);
            Vector3 position = field.GO.transform.position;
            field.GO.transform.position =
                new Vector3(position.x + PositionProvider.GetFieldSize() * (scale.x - 1) / 2,
                            position.y - PositionProvider.GetFieldSize() * (scale.y - 1) / 2,
                            position.z);
            field.GO.transform.localScale = PositionProvider.TileScale;
            return field;
        }

        /// <summary>
        /// The wasDestroyed guard makes repeat calls do nothing. GameService can destroy a view
        /// when moving to the next board and again when tearing down the whole game. Tiles go back
        /// to the pool before the Fields root is destroyed, and the two event handlers added in
        /// Init are removed.
        /// </summary>
        public void Destroy()
        {
            if (wasDestroyed)
            {
                return;
            }
            TileCreator.Destroy();
            Fields.gameObject.SafeDestroy();
            GuiView.RibbonPanel.Animator.CarInFrameClipCompleted -= GuiViewCarInFrameClipCompleted;
            EventService.RemoveListener<CarDestroyEvent>(OnCarsDestroyed);
            EventService.RemoveListener<PopupChangeEvent>(OnPopupChanged);
            wasDestroyed = true;
        }

        /// <summary>
        /// Raises the animation lock before starting the ribbon clip. It stays raised until
        /// CarInFrameClipCompleted fires, and this view only hears that event after Init has
        /// subscribed.
        /// </summary>
        public void ShowCar(Car asset)
        {
            isGuiAnimating = true;
            GuiView.RibbonPanel.Animator.ShowCar(asset);
        }

        public void SpawnCar()
        {
            GuiView.RibbonPanel.Animator.SpawnCar();
        }

        public void SetMovesLeft(int movesLeft)
        {
            GuiView.RibbonPanel.MovesLeftAnimator.SetMoves(movesLeft);
        }

        /// <summary>
        /// The banner uses the target of whichever model is currently assigned, so a ReplaceModel
        /// before this call changes what is shown.
        /// </summary>
        public void ShowBaner(Action onComplete)
        {
            GuiView.ShowBaner(onComplete, Model.Target);
        }

        public void ShowScoreFx(int score, string color, Vector2 position)
        {
            GuiView.ShowScoreFx(score, color, position);
            PlayScoreSound(color, 0f);
        }

        /// <summary>
        /// The sound gets the same delay as the effect, so both start together.
        /// </summary>
        public void ShowScoreFxDelayed(int score, string color, Vector2 position, float delay)
        {
            GuiView.ShowScoreFxDelayed(score, color, position, delay);
            PlayScoreSound(color, delay);
        }

        public void ShowComboFx(int comboCount)
        {
            GuiView.ShowComboFx(comboCount);
        }

        public void AnimateTargetIcon()
        {
            GuiView.AnimateTargetIcon();
        }

        private void SetServices(IApplicationServices services)
        {
            PoolService = services.PoolService;
            PrefabFactoryService = services.PrefabFactoryService;
            SpriteFactoryService = services.SpriteFactoryService;
            AnimationService = services.AnimationService;
            EventService = services.EventService;
            TweenService = services.TweenService;
            LayerService = services.LayerService;
            AnimationFactoryService = services.AnimationFactoryService;
            TranslationService = services.TranslationService;
            CarView = services.CarView;
            AudioService = services.AudioService;
            AnalyticsService = services.AnalyticsService;
            FlyerService = services.FlyerService;
        }

        private void AddListeners()
        {
            EventService.AddListener<CarDestroyEvent>(OnCarsDestroyed);
            EventService.AddListener<PopupChangeEvent>(OnPopupChanged);
        }

        /// <summary>
        /// Colour comes only from the first destroyed car, so the event list must hold at least one
        /// car. The score comes from the score controller's last match, and the effect is placed at
        /// the centre of all cars in the match.
        /// </summary>
        private void OnCarsDestroyed(CarDestroyEvent e)
        {
            GuiView.ShowScoreFx(Model.ScoreController.GetLastCarMatch(),
                                CarColorTypes.GetColorFromAsset(e.list[0].Asset),
                                PositionProvider.GetMatchCenter(e.list));
        }

        private void OnPopupChanged(PopupChangeEvent e)
        {
            isPopupActive = e.type != PopupType.NONE;
        }

        /// <summary>
        /// The target colour plays the special points sound and any other colour plays the normal
        /// one. Both use the main queue and the given delay.
        /// </summary>
        private void PlayScoreSound(string color, float delay)
        {
            if (color == CarColorTypes.TARGET)
            {
                Model.SoundController.MainQueuePlayer.SpecialPoints(delay);
                return;
            }
            Model.SoundController.MainQueuePlayer.Points(delay);
        }
    }
}
