/*
 * Contract for the board's central model. It owns the tile grid (GameTiles, with Dimension as a
 * Point) and the list of fields placed on it. Fields are added from FieldData, hit, cleared and
 * destroyed through it, and the smart getters read tiles and fields by x and y. It also carries
 * references to the controllers, services and modules that collaborators reach through the board,
 * and it is both Updatable and Destroyable. Init, Finish and Continue form its game lifecycle,
 * next to the OnCompleted and OnContinue callbacks.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.Game.Controller.FlyAnimation;
using Welnevan.Controller.Services.Game.Controller.Move;
using Welnevan.Controller.Services.Game.Controller.MovesNeeded;
using Welnevan.Controller.Services.Game.Controller.Sound;
using Welnevan.Controller.Services.Game.Controller.Target;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Services.LevelService;
using Welnevan.Model;
using Welnevan.Model.Game;
using Welnevan.Model.Game.Board;
using Welnevan.Model.Game.Objects;
using Welnevan.View;
using UnityEngine;
using Point = Welnevan.Controller.Utils.Point;
using Finish = Welnevan.Controller.Services.Game.Controller.Finish;

namespace Welnevan.Controller.Services.Game.Model
{
    public interface IBoardModel : Destroyable, Updatable
    {
        #region PROPS

        /// <summary>
        /// These are plain Action properties, not events, so assigning a new value replaces the
        /// earlier handler instead of adding to it.
        /// </summary>
        Action OnCompleted { get; set; }
        Action OnContinue { get; set; }

        bool IsLast { get; set; }
        /// <summary>
        /// Each controller has a setter, so it can be assigned or swapped after construction. The
        /// services and modules further down are read-only.
        /// </summary>
        IColorController ColorController { get; set; }
        IInputController InputController { get; set; }
        ISpawnController SpawnController { get; set; }
        IMoveController MoveController { get; set; }
        ISpecialMoveController SpecialMoveController { get; set; }
        IMatchController MatchController { get; set; }
        IMovesLeftController MovesLeftController { get; set; }
        ITargetController TargetController { get; set; }
        IBonusCarController BonusCarController { get; set; }
        IScoreController ScoreController { get; set; }
        IExtraBoostController ExtraBoostController { get; set; }
        IBehaviourController BehaviourController { get; set; }
        IAutoRunController AutoRunController { get; set; }
        ISignController SignController { get; set; }
        IBoostController BoostController { get; set; }
        ITextController TextController { get; set; }
        IStarController StarController { get; set; }
        IRushHoursController RushController { get; set; }
        IContinuesController ContinuesController { get; set; }
        IIdleAnimationController IdleAnimationController { get; set; }
        /// <summary>
        /// Finish here is the namespace alias from the usings, not the Finish method declared
        /// below.
        /// </summary>
        Finish.IFinishController FinishController { get; set; }
        IFlyAnimationController FlyAnimationController { get; set; }
        IInteractivityController InteractivityController { get; set; }
        ISoundController SoundController { get; set; }
        IMovesNeededEstimator MovesNeededEstimator { get; set; }
        ITileCleaner TileCleaner { get; set; }
        
        #endregion


        #region INTERFACE

        /// <summary>
        /// Returns the model of the field made from the given FieldData. That model is the handle
        /// later passed to DestroyField, ClearField and HitField.
        /// </summary>
        IFieldModel AddField(FieldData data);
        void DestroyField(IFieldModel data);
        void ClearField(IFieldModel data);

        /// <summary>
        /// There are two ways to hit a field: with a participant count and a HitType, or with an
        /// IHitAction. Their arguments match the two Hit overloads on IFieldModel.
        /// </summary>
        void HitField(IFieldModel data, int participantsCount, HitType type);
        void HitField(IFieldModel data, IHitAction action, HitType type);
        BoardData Data { get; }
        BoardHelper Helper { get; }

        #region Smart Getters

        /// <summary>
        /// Lookups take separate x and y coordinates rather than a Point.
        /// </summary>
        ITileModel GetTile(int x, int y);

        int GetTileValue(int x, int y);

        bool IsTileEmpty(int x, int y);

        IFieldModel GetField(int x, int y);

        #endregion

        #region DataProvider

        /// <summary>
        /// A two-dimensional array of tiles, indexed as a grid.
        /// </summary>
        ITileModel[,] GameTiles { get; }

        Point Dimension { get; }

        /// <summary>
        /// The field models currently held by the board, as a list separate from the tile grid.
        /// </summary>
        List<IFieldModel> GameFields { get; }

        #endregion

        #endregion


        #region Services

        /// <summary>
        /// Service references are get-only, so holders of the board can use them but cannot replace
        /// them through this interface.
        /// </summary>
        Services.DataStoreService.IDataStoreService DataStoreService { get; }

        Services.SettingsService.ISettingsService SettingsService { get; }

        Services.EventService.IEventService EventService { get; }

        Services.GameStateService.IGameStateService GameStateService { get; }

        IGameService GameService { get; }

        Services.BoostService.IBoostService BoostService { get; }
        
        #endregion
        
        #region Modules

        /// <summary>
        /// The modules are get-only, like the services.
        /// </summary>
        IFinderModule FinderModule { get; }
        IArrowModule ArrowModule { get; }
        IHolderModule HolderModule { get; }
        IBoundsModule BoundsModule { get; }
        IBlockedModule BlockedModule { get; }
        
        #endregion

        #region Game

        /// <summary>
        /// HistoryModel is the one settable member in the Game region, so the history can be
        /// attached or replaced from outside.
        /// </summary>
        IGameHistoryModel HistoryModel { get; set; }
        Target Target { get; }
        void Init();
        void Finish();

        void Continue();

        #endregion
    }
}
