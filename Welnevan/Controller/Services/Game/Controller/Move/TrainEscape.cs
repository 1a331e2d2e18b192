/*
 * Takes over a train whose path ends at an escape point and drives it off the board. Execute
 * bounces the train and its wagons, removes the train from the grid and starts a bounceDuration
 * delay. When the delay ends a score is awarded and the first extra step is added. Each later
 * FieldMovedEvent, forwarded by the move strategy, adds one more step straight ahead until there
 * are enough for the train and all its wagons. Then the view lock taken when the move began is
 * released.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Model;
using Welnevan.Model.Animations;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class TrainEscape : ITrainEscape, Destroyable
    {
        /// <summary>
        /// Seconds between the bounce and the first escape step.
        /// </summary>
        public const float bounceDuration = 0.3f;
        private readonly IBoardModel Model;
        private readonly Dictionary<IFieldModel, ITrainMovement> Escapers;
        private readonly IBoardView View;
        /// <summary>
        /// Pending bounce delays, kept so that Destroy can cancel them.
        /// </summary>
        private readonly Dictionary<IFieldModel, ITween> Tweens;
        private readonly ITrainMoveHelper Helper;

        public TrainEscape(IBoardModel model, IBoardView view, ITrainMoveHelper helper)
        {
            Model = model;
            View = view;
            Helper = helper;
            Escapers = new Dictionary<IFieldModel, ITrainMovement>();
            Tweens = new Dictionary<IFieldModel, ITween>();
        }

        public void Execute(IFieldModel field, ITrainMovement movement)
        {
            Escapers.Add(field, movement);
            field.ReplaceAnimation(AnimationHashes.BOARD_BOUNCE);
            for (int i = 0; i < field.Children.Count; i++)
            {
                field.Children[i].ReplaceAnimation(AnimationHashes.BOARD_BOUNCE);
            }
            // Keeps the direction the train faces at the escape point before the train leaves the
            // grid.
            movement.PreviousDirection = field.Direction;
            Model.HolderModule.RemoveFieldOnGrid(field);
            Tweens.Add(field, View.TweenService.Delay(bounceDuration, () => OnComplete(field)));
            View.AudioService.Play("train_out");
        }

        public void OnMoveFinished(Services.EventService.FieldMovedEvent e)
        {
            ITrainMovement movement;
            if (Escapers.TryGetValue(e.fieldView.Model, out movement))
            {
                EscapeTrain(e.fieldView.Model, movement);
            }
        }

        public void Destroy()
        {
            foreach (var item in Tweens)
            {
                View.TweenService.Remove(item.Value);
            }
        }

        private void OnComplete(IFieldModel field)
        {
            Model.ScoreController.Add(ScoreType.TRAIN);
            View.ShowScoreFx(Model.ScoreController.GetPointsByType(ScoreType.TRAIN, 1), CarColorTypes.TARGET,
                View.PositionProvider.GetPosition(field.Position));
            Tweens.Remove(field);
            Move(field, Escapers[field]);
        }

        private void EscapeTrain(IFieldModel field, ITrainMovement movement)
        {
            // With 2 wagons, points are added until AddedPoints reaches 4 (Children.Count + 2).
            // The event after that fourth step removes the train and releases the lock.
            if (movement.AddedPoints > field.Children.Count + 1)
            {
                Escapers.Remove(field);
                View.Locker.Decrease();
            }
            else
            {
                Move(field, movement);
            }
        }

        private void Move(IFieldModel field, ITrainMovement movement)
        {
            // Extends the path by the cell ahead in the unchanged direction, so the GetNextPoint
            // call below returns this new point.
            var point = Model.FinderModule.Helper.GetNextPosition(field.Position, field.Direction);
            movement.AddPoint(point);
            var wagon = Helper.SpawnWagonIfShould(field);
            // A wagon spawned during the escape is kept off the grid.
            if (wagon != null) Model.HolderModule.RemoveFieldOnGrid(wagon);
            Helper.UpdateTrain(field, movement.GetNextPoint());
            Helper.UpdateWagons(field, movement);
        }
    }
}
