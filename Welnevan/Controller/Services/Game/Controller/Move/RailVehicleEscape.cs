/*
 * Runs the exit of a rail vehicle that leaves the board. Execute bounces the vehicle and its
 * wagons and takes it off the grid. It then schedules OnComplete after bounceDuration, which
 * scores the target and takes the first step. After that, each FieldMovedEvent for a registered
 * vehicle triggers another step, until the vehicle has stepped far enough for its whole train to
 * clear the board. The vehicle is then unregistered and one lock is released.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class RailVehicleEscape : IRailVehicleEscape, Destroyable
    {
        public const float bounceDuration = 0.3f;
        /// <summary>
        /// Maps each escaping vehicle to its path. Dictionary.Add throws if the same field is
        /// executed twice before it finishes.
        /// </summary>
        private readonly Dictionary<IFieldModel, IRailVehicleMovement> Escapers = new Dictionary<IFieldModel, IRailVehicleMovement>();
        /// <summary>
        /// Pending bounce delays, kept so that Destroy can cancel them.
        /// </summary>
        private readonly Dictionary<IFieldModel, ITween> Tweens = new Dictionary<IFieldModel, ITween>();
        
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        private readonly IRailVehicleMoveHelper Helper;

        public RailVehicleEscape(IBoardModel model, IBoardView view, IRailVehicleMoveHelper helper)
        {
            Model = model;
            View = view;
            Helper = helper;
        }

        public void Execute(IFieldModel field, IRailVehicleMovement movement)
        {
            Escapers.Add(field, movement);
            field.ReplaceAnimation(AnimationHashes.BOARD_BOUNCE);
            for (int i = 0; i < field.Children.Count; i++)
            {
                field.Children[i].ReplaceAnimation(AnimationHashes.BOARD_BOUNCE);
            }
            // Stores the heading before the escape changes it. The first wagon uses it to orient.
            movement.PreviousDirection = field.Direction;
            Model.HolderModule.RemoveFieldOnGrid(field);
            Tweens.Add(field, View.TweenService.Delay(bounceDuration, (tween) => OnComplete(field)));
            View.AudioService.Play("train_out", 1f);
        }

        /// <summary>
        /// Called for every moved field. Fields not in Escapers are ignored.
        /// </summary>
        public void OnMoveFinished(FieldMovedEvent e)
        {
            IRailVehicleMovement movement = null;
            if (Escapers.TryGetValue(e.fieldView.Model, out movement))
            {
                Escape(e.fieldView.Model, movement);
            }
        }
        
        public void Destroy()
        {
            // Only pending tweens are cancelled. Vehicles that are mid-escape stay in Escapers.
            foreach (KeyValuePair<IFieldModel,ITween> tween in Tweens)
            {
                View.TweenService.Remove(tween.Value);
            }
            Tweens.Clear();
        }

        private void OnComplete(IFieldModel field)
        {
            Model.FlyAnimationController.AnimateTarget(field.Position);
            ScoreType type = GetScore();
            Model.ScoreController.Add(type);
            View.ShowScoreFx(Model.ScoreController.GetPointsByType(type, 1), CarColorTypes.TARGET, View.PositionProvider.GetPosition(field.Position));
            Tweens.Remove(field);
            // The escape's first step happens here, after scoring. Later steps come from
            // OnMoveFinished.
            Move(field, Escapers[field]);
        }

        /// <summary>
        /// Any target that is not a train is scored as a tram.
        /// </summary>
        private ScoreType GetScore()
        {
            if (Model.Target.isTrain())
            {
                return ScoreType.TRAIN;
            }
            return ScoreType.TRAM;
        }

        private void Escape(IFieldModel field, IRailVehicleMovement movement)
        {
            // The head needs one step for itself and one for each wagon before all of them are off
            // the board. Example: with 2 wagons it stops once AddedPoints reaches 4.
            if (movement.AddedPoints > field.Children.Count + 1)
            {
                Escapers.Remove(field);
                View.Locker.Decrease("TrainEscape:EscapeTrain");
                return;
            }
            Move(field, movement);
        }
        
        private void Move(IFieldModel field, IRailVehicleMovement movement)
        {
            // Steps straight along the current heading. The new cell is appended to the path
            // before the head advances.
            Point nextPosition = Model.FinderModule.Helper.GetNextPosition(field.Position, field.Direction);
            movement.AddPoint(nextPosition);
            // A wagon spawned mid-escape goes straight off the grid, like its head.
            IFieldModel lastWagon = Helper.SpawnWagonIfShould(field);
            if (lastWagon != null)
            {
                Model.HolderModule.RemoveFieldOnGrid(lastWagon);
            }
            Helper.UpdateVehicle(field, movement.GetNextPoint());
            Helper.UpdateWagons(field, movement);
        }
    }
}
