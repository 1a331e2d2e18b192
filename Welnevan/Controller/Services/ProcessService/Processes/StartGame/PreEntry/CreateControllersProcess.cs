/*
 * Builds every game controller for a board and stores each one on the board model in a single
 * Process call, after which the process reports complete. Controllers receive the shared model and
 * view, so later start-game steps and gameplay reach them through the model. Some controllers are
 * wired together here: input is forwarded to the spawn controller, and move strategies are
 * attached to the special move controller.
 */
using System.Collections.ObjectModel;
using Welnevan.Controller.Services.Game.Controller;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Controller.Finish;
using Welnevan.Controller.Services.Game.Controller.FlyAnimation;
using Welnevan.Controller.Services.Game.Controller.Move;
using Welnevan.Controller.Services.Game.Controller.MovesNeeded;
using Welnevan.Controller.Services.Game.Controller.Sound;
using Welnevan.Controller.Services.Game.Controller.Target;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class CreateControllersProcess : IProcess
    {
        private bool completed;

        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private readonly int Seed;
        private readonly Model.Game.Objects.Board Board;

        private readonly Collection<int> PredeterminedColors;
        private readonly IApplicationServices Services;

        public CreateControllersProcess(IApplicationServices services, IBoardModel model, IBoardView view, int seed,
            Model.Game.Objects.Board board, Collection<int> predeterminedColors)
        {
            Model = model;
            View = view;
            Seed = seed;
            Board = board;
            Services = services;
            PredeterminedColors = predeterminedColors;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            // The color controller is seeded with the integer seed and initialised with all cars
            // from settings, the level's in-pool randomness and the predetermined color ids. It is
            // stored on the model before any other controller.
            IColorController colorController = new ColorController(Seed, View);
            colorController.Init(Model.SettingsService.GetCars(),
                Model.Data.Randomness.InPool, PredeterminedColors);

            Model.ColorController = colorController;
            Model.MoveController = new MoveController(Model, View);
            Model.SpecialMoveController = new SpecialMoveController(Model, View);
            // Must come after SpecialMoveController is assigned, because strategies are attached
            // to the instance already held by the model.
            CreateMoveStrategies();

            ISpawnController spawnController = new SpawnController(View, Model);
            Model.SpawnController = spawnController;
            IMatchController matchController = new MatchController(Model, View);
            Model.MatchController = matchController;

            // The input controller is initialised with the spawn controller's OnInput handler, so
            // input goes to the spawn controller created just above.
            IInputController inputController = InputControllerFactory.CreateInputController();
            inputController.Init(spawnController.OnInput);
            Model.InputController = inputController;

            IMovesLeftController movesLeftController = new MovesLeftController(View, Model);
            Model.MovesLeftController = movesLeftController;
            Model.TargetController = new TargetController(Model, View);
            Model.BonusCarController = new BonusCarController(Model, View);
            Model.ScoreController = new ScoreController(Model, View);
            Model.BehaviourController = new BehaviourController(Model, View);
            Model.AutoRunController = new AutoRunController(Model);
            Model.SignController = new SignController(Model, View);
            Model.BoostController = new BoostController(Model, View);
            Model.TextController = new TextController(View);
            Model.StarController = new StarController(View, Model, Board.StarPoints);
            // The rush hours controller is created only when the level target is not empty;
            // otherwise RushController is not set here.
            if (!Model.Target.isEmpty())
            {
                Model.RushController = new RushHoursController(Model, View);
            }
            Model.ContinuesController = new ContinuesController(Model);
            Model.IdleAnimationController = new IdleAnimationController(Model);
            Model.FinishController = new FinishController(Model, View);
            Model.FlyAnimationController = new FlyAnimationController(View, Model);
            Model.InteractivityController = new InteractivityController(View, Model);
            Model.SoundController = new SoundController(View);
            Model.MovesNeededEstimator = new MovesNeededEstimator(Model);
            Model.TileCleaner = new TileCleaner(Model, View);

            // The extra boost controller requires both a fully unlocked garage and a non-empty
            // target. It receives the board's boost points and boost pool.
            if (Services.UnlockService.Garage.State == UnlockState.Full
                && !Model.Target.isEmpty())
            {
                Model.ExtraBoostController = new ExtraBoostController(Model, View, Board.boostPoints, Board.boostPool);
            }
            
            completed = true;
        }

        private void CreateMoveStrategies()
        {
            // A roller strategy is attached only when the level's helper enables the roller.
            if (Model.Helper.Roller)
            {
                Model.SpecialMoveController.AttachMoveStrategy(new RollerMoveStrategy(Model, View));
            }
        }
    }
}
