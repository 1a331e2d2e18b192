/*
 * Owns one game board: the tile grid built from BoardData, the list of live field objects, and the
 * services, modules and controllers that run the level. The constructor copies services, builds
 * the grid and creates the modules, while controllers are assigned afterwards through setters.
 * Init then initialises some of those controllers and registers the updatables that Update drives
 * each frame. Fields move through AddField, HitField, ClearField and DestroyField, which keep
 * gameFields and the HolderModule grid in step, and Destroy tears everything down once.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.BoostService;
using Welnevan.Controller.Services.DataStoreService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.Game.Controller.FlyAnimation;
using Welnevan.Controller.Services.Game.Controller.Move;
using Welnevan.Controller.Services.Game.Controller.MovesNeeded;
using Welnevan.Controller.Services.Game.Controller.Sound;
using Welnevan.Controller.Services.Game.Controller.Target;
using Welnevan.Controller.Services.Game.Controller.Finish;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Services.GameStateService;
using Welnevan.Controller.Services.SettingsService;
using Welnevan.Controller.Utils;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using Controller_FinderModule = Welnevan.Controller.Services.Game.Controller.FinderModule;

namespace Welnevan.Controller.Services.Game.Model
{
    public class BoardModel : IBoardModel, Destroyable, Updatable
    {
        private readonly BoardData data;
        /// <summary>
        /// Indexed [x, y] and sized from dimension; cells stay null until ParseTiles fills them
        /// from Data.Fields or GetTile creates a tile on demand.
        /// </summary>
        private readonly ITileModel[,] gameTiles;

        /// <summary>
        /// Live field objects; AddField and DestroyField change this list and the holder grid
        /// together, while HitField touches only the grid and ClearField only this list.
        /// </summary>
        private readonly List<IFieldModel> gameFields = new List<IFieldModel>();

	    private readonly Point dimension;

        /// <summary>
        /// Filled by Init through AddUpdatables and cleared by Destroy, so Update does nothing
        /// before Init or after Destroy.
        /// </summary>
        private readonly IList<Updatable> updatables = new List<Updatable>();

        /// <summary>
        /// Set at the end of Destroy so a second call returns at once.
        /// </summary>
        private bool wasDestroyed;

	    /// <summary>
	    /// Raised by Finish without a null check; Destroy sets it to null, so Finish must run
	    /// before Destroy.
	    /// </summary>
	    public System.Action OnCompleted { get; set; }
        public System.Action OnContinue { get; set; }

        public bool IsLast { get; set; }

        //controllers
        public IColorController ColorController { get; set; }
        public IInputController InputController { get; set; }
        public ISpawnController SpawnController { get; set; }
        public IMoveController MoveController { get; set; }
        public ISpecialMoveController SpecialMoveController { get; set; }
        public IMatchController MatchController { get; set; }
        public IMovesLeftController MovesLeftController { get; set; }
		public ITargetController TargetController { get; set; }
		public IBonusCarController BonusCarController { get; set; }
        public IScoreController ScoreController { get; set; }
		public IExtraBoostController ExtraBoostController { get; set; }
		public IBehaviourController BehaviourController { get; set; }
	    public IAutoRunController AutoRunController { get; set; }
		public ISignController SignController { get; set; }
		public IBoostController BoostController { get; set; }
		public ITextController TextController { get; set; }
		public IStarController StarController { get; set; }
        public IRushHoursController RushController { get; set; }
	    public IContinuesController ContinuesController { get; set; }
	    public IIdleAnimationController IdleAnimationController { get; set; }
	    public IFinishController FinishController { get; set; }
        public IFlyAnimationController FlyAnimationController { get; set; }
        public IInteractivityController InteractivityController { get; set; }
        public ISoundController SoundController { get; set; }
	    public IMovesNeededEstimator MovesNeededEstimator { get; set; }
        public ITileCleaner TileCleaner { get; set; }

        //modules
        public IFinderModule FinderModule { get; private set; }
        public IArrowModule ArrowModule { get; private set; }
        public IHolderModule HolderModule { get; private set; }
        public IBoundsModule BoundsModule { get; private set; }
        public IBlockedModule BlockedModule { get; private set; }

        public IGameHistoryModel HistoryModel { get; set; }

        public Point Dimension { get { return dimension; } }
        public ITileModel[,] GameTiles { get { return gameTiles; } }
        public List<IFieldModel> GameFields { get { return gameFields; } }
        public BoardData Data { get { return data; } }

        public BoardHelper Helper { get; private set; }

        public ISettingsService SettingsService { get; private set; }
        public IEventService EventService { get; private set; }
        public IGameStateService GameStateService { get; private set; }
        public IDataStoreService DataStoreService { get; private set; }
        public IGameService GameService { get; private set; }
        public IBoostService BoostService { get; private set; }

        public Target Target { get; set; }

        /// <summary>
        /// FinderModule and HolderModule are created before ParseTiles, and ArrowModule and
        /// BoundsModule after it, when gameTiles already holds every parsed tile. Controllers are
        /// not set here and must be assigned before Init.
        /// </summary>
        public BoardModel(BoardData data, Point dimension, IApplicationServices services, bool isLast)
        {
            this.data = data;
            IsLast = isLast;
            this.dimension = dimension;
            SettingsService = services.SettingsService;
            EventService = services.EventService;
            GameStateService = services.GameStateService;
            DataStoreService = services.DataStoreService;
            GameService = services.GameService;
            BoostService = services.BoostService;


            Helper = new BoardHelper();
            gameTiles = new ITileModel[dimension.x, dimension.y];

            FinderModule = new Controller_FinderModule(this);
            HolderModule = new HolderModule(this);
            BlockedModule = new BlockedModule();

            HistoryModel = new GameHistoryModel();
            
            ParseTiles();

            ArrowModule = new ArrowModule(this);
            BoundsModule = new BoundsModule(this);
            Target = SettingsService.FindTarget(data.Target.Id);
        }

        #region IModel members

        /// <summary>
        /// MatchController, TargetController, SpecialMoveController and TileCleaner are called
        /// without null checks, so they must already be set; InputController and
        /// IdleAnimationController are stored as they are, and Update calls each stored entry.
        /// </summary>
        public void Init()
        {
            MatchController.Init();
            TargetController.Init();
            SpecialMoveController.Init();
            TileCleaner.Init();

            AddUpdatables();
        }

        /// <summary>
        /// Runs the updatables in registration order: input, then matching, then idle animation.
        /// </summary>
        public void Update(float deltaTime)
        {
            for (int i = 0; i < updatables.Count; i++)
            {
                updatables[i].Update(deltaTime);
            }
        }

	    public void Finish()
	    {
            OnCompleted();
		}

	    /// <summary>
	    /// Offers a continue only when the target is incomplete and a continues pack can be bought;
	    /// every other case, including a completed target, goes to FinishController.Lose.
	    /// </summary>
	    public void Continue()
	    {
			if (!TargetController.IsComplete() && ContinuesController.CanBuyContinuesPack)
		    {
			    OnContinue();
		    }
		    else
		    {
                FinishController.Lose();
            }
		}

        #endregion


        #region Getters

        /// <summary>
        /// Returns null outside Dimension. Inside it, an empty cell gets a new TileModel created
        /// with true as its second argument, whereas parsed tiles use false, and that tile is kept
        /// so later calls return the same instance. Example: on an 8 by 10 board, GetTile(3, 4) on
        /// an unparsed cell creates and stores a tile at (3, 4), while GetTile(8, 0) returns null.
        /// </summary>
        public ITileModel GetTile(int x, int y)
        {
            bool fieldBorder;
            fieldBorder = x >= 0 && x < Dimension.x && y >= 0 && y < Dimension.y;

            if (fieldBorder && gameTiles[x, y] == null)
            {
                gameTiles[x, y] = new TileModel(new Point(x, y), true);
            }

            if (!fieldBorder)
            {
                return null;
            }

            return gameTiles[x, y];
        }

        /// <summary>
        /// Yields the tile's Target, or 0 outside the board.
        /// </summary>
        public int GetTileValue(int x, int y)
        {
            if (GetTile(x, y) == null)
            {
                return 0;
            }

            return GetTile(x, y).Target;
        }

        /// <summary>
        /// Outside the board this returns false, so out-of-range neighbours never count as empty.
        /// </summary>
        public bool IsTileEmpty(int x, int y)
        {
            if (GetTile(x, y) == null)
            {
                return false;
            }

            return GetTile(x, y).IsEmpty();
        }

        /// <summary>
        /// Null outside the board; inside it, the tile's Model.
        /// </summary>
        public IFieldModel GetField(int x, int y)
        {
            if (GetTile(x, y) == null)
            {
                return null;
            }

            return GetTile(x, y).Model;
        }

        #endregion

        #region Manipulations

        public IFieldModel AddField(FieldData fieldData)
        {
            IFieldModel field = new FieldModel(fieldData);

            gameFields.Add(field);
            HolderModule.SetFieldOnGrid(field);

            return field;
        }

        /// <summary>
        /// The field leaves both the list and the grid before Destroy raises its OnDestroy event.
        /// </summary>
        public void DestroyField(IFieldModel field)
        {
            gameFields.Remove(field);
            HolderModule.RemoveFieldOnGrid(field);

            field.Destroy();
        }

        /// <summary>
        /// Takes the field off the holder grid but leaves it in gameFields, then passes the hit on
        /// so the field raises OnHit.
        /// </summary>
        public void HitField(IFieldModel field, int participantsCount, HitType type)
        {
            HolderModule.RemoveFieldOnGrid(field);
            field.Hit(participantsCount, type);
        }

        public void HitField(IFieldModel field, IHitAction action, HitType type)
        {
            HolderModule.RemoveFieldOnGrid(field);
            field.Hit(action);
        }

        /// <summary>
        /// Removes the field from gameFields and destroys it without touching the holder grid.
        /// </summary>
        public void ClearField(IFieldModel field)
        {
            gameFields.Remove(field);
            field.Destroy();
        }

        #endregion

        /// <summary>
        /// Each controller is null-checked because controllers are assigned from outside after
        /// construction. Fields and tiles are destroyed before their containers are cleared, and
        /// the tile loop skips cells that were never parsed or requested.
        /// </summary>
        public void Destroy()
        {
            if (wasDestroyed)
                return;

            if (BehaviourController != null)
            {
                BehaviourController.Destroy();
            }

            if (SpecialMoveController != null)
            {
                SpecialMoveController.Destroy();
            }

            if (MoveController != null)
            {
                MoveController.Destroy();
            }

			if (FinishController != null)
			{
				FinishController.Destroy();
			}

            foreach (IFieldModel model in gameFields)
            {
                model.Destroy();
            }

            foreach (ITileModel model in gameTiles)
            {
                if (model != null)
                {
                    model.Destroy();
                }
            }

            gameFields.Clear();

            updatables.Clear();

            if (TargetController != null)
            {
                TargetController.Destroy();
            }

            if (SignController != null)
            {
                SignController.Destroy();
            }

            if (BoostController != null)
            {
                BoostController.Destroy();
            }

			if (FlyAnimationController != null)
			{
				FlyAnimationController.Destroy();
			}

            if (SoundController != null)
            {
                SoundController.Destroy();
            }

			if (MatchController != null)
			{
				MatchController.Destroy();
			}

			if (ExtraBoostController != null)
			{
				ExtraBoostController.Destroy();
			}

			// Releases the callbacks so this board no longer references their targets.
			OnCompleted = null;
            OnContinue = null;

            wasDestroyed = true;
        }

        /// <summary>
        /// One TileModel per entry in Data.Fields, copying its arrow, target, sign and stop values.
        /// A later entry at the same position overwrites an earlier one, and a position outside
        /// Dimension throws IndexOutOfRangeException.
        /// </summary>
        private void ParseTiles()
        {
            foreach (var fieldData in Data.Fields)
            {
                ITileModel tile = new TileModel(new Point(fieldData.PositionX, fieldData.PositionY), false);
                tile.Arrow = fieldData.Arrow;
                tile.Target = fieldData.Target;
                tile.Sign = fieldData.sign;
                tile.Stop = fieldData.stop;

                gameTiles[fieldData.PositionX, fieldData.PositionY] = tile;
            }
        }

        /// <summary>
        /// The order of these calls is the order in which Update runs them.
        /// </summary>
        private void AddUpdatables()
        {
            updatables.Add(InputController);
            updatables.Add(MatchController);
            updatables.Add(IdleAnimationController);
        }
    }
}
