/*
 * Drives a train along its precomputed rail path, one cell for each finished move animation. Move
 * locks the view, builds a TrainMovement and registers it in movingTrains. Each FieldMovedEvent
 * for that train then advances it through MoveTrain until the path runs out. At the end the train
 * either settles back on the grid and releases the lock, or, when the cell just past the path is
 * an escape point, it is unregistered and handed to Escape, which receives every FieldMovedEvent
 * this class does not recognise. Destroy must be called to drop the event listener.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class TrainMoveStrategy : IMoveStrategy, Destroyable
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;
        /// <summary>
        /// Trains that are following their path, keyed by field; each key stays from Move until one
        /// of the two finish paths removes it.
        /// </summary>
        private readonly Dictionary<IFieldModel, ITrainMovement> movingTrains = new Dictionary<IFieldModel, ITrainMovement>();

        public TrainMoveStrategy(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            Helper = new TrainMoveHelper(model, view);
            Escape = new TrainEscape(model, view, Helper);
            model.EventService.AddListener<FieldMovedEvent>(OnMoveFinished);
        }

        public ITrainMoveHelper Helper { get; set; }
        public ITrainEscape Escape { get; set; }

        public void Move(IFieldModel field)
        {
            // Each Move holds one lock count. DefaultFinish releases it, or for an escaping train
            // the escape handler releases it once the train has left.
            View.Locker.Increase();
            var movement = CreateMovement(field);
            // Dictionary.Add throws if this field is already moving, so a train must not be moved
            // again before it finishes.
            movingTrains.Add(field, movement);
            // The first GetNextPoint records path index 0 as the previous position and returns
            // index 1.
            Helper.UpdateTrain(field, movement.GetNextPoint());
            // Wagons stay off the grid while the train moves and are put back by
            // UpdateWagonPositionsOnGrid when it stops normally.
            RemoveWagonsFromGrid(field);
            Helper.UpdateWagons(field, movement);
        }

        public void Destroy()
        {
            Model.EventService.RemoveListener<FieldMovedEvent>(OnMoveFinished);
            Escape.Destroy();
        }

        private ITrainMovement CreateMovement(IFieldModel field)
        {
            return new TrainMovement(Model, field.Position, Model.FinderModule.Helper.FindTrainMovePath(field), field.Direction);
        }

        private void OnMoveFinished(FieldMovedEvent e)
        {
            ITrainMovement movement;
            // Events for trains not in this map are passed on; a train that switched to escaping
            // was removed from it in EscapeFinish.
            if (movingTrains.TryGetValue(e.fieldView.Model, out movement))
            {
                MoveTrain(e.fieldView.Model, movement);
            }
            else
            {
                Escape.OnMoveFinished(e);
            }
        }

        private void MoveTrain(IFieldModel field, ITrainMovement movement)
        {
            // The direction is recomputed from the rail tile at the point just reached, before the
            // model's direction and grid cell are updated.
            movement.UpdateDirection();
            field.ReplaceDirection(movement.CurrentDirection);
            Model.HolderModule.UpdateFieldPosition(field, movement.PreviousPosition);
            var wagon = Helper.SpawnWagonIfShould(field);
            if (movement.HasNextPoint())
            {
                // A wagon spawned mid-path is kept off the grid like the others; on the final step
                // it is not removed here.
                if (wagon != null) Model.HolderModule.RemoveFieldOnGrid(wagon);
                Helper.UpdateTrain(field, movement.GetNextPoint());
                Helper.UpdateWagons(field, movement);
            }
            else
            {
                OnTrainMovementFinished(field);
            }
        }

        private void RemoveWagonsFromGrid(IFieldModel field)
        {
            if (field.Children == null) return;
            for (int i = 0; i < field.Children.Count; i++)
            {
                Model.HolderModule.RemoveFieldOnGrid(field.Children[i]);
            }
        }

        private void OnTrainMovementFinished(IFieldModel field)
        {
            // Looks one cell past the end of the path, in the train's final direction, to choose
            // how the move ends.
            var point = Model.FinderModule.Helper.GetNextPosition(field.Position, field.Direction);
            if (Helper.IsEscape(point))
            {
                EscapeFinish(field);
            }
            else
            {
                DefaultFinish(field);
            }
        }

        private void EscapeFinish(IFieldModel field)
        {
            var movement = movingTrains[field];
            // Removed before the handover so that later move events go to Escape instead of
            // MoveTrain.
            movingTrains.Remove(field);
            Escape.Execute(field, movement);
        }

        private void DefaultFinish(IFieldModel field)
        {
            UpdateWagonPositionsOnGrid(field);
            movingTrains.Remove(field);
            View.Locker.Decrease();
        }

        private void UpdateWagonPositionsOnGrid(IFieldModel field)
        {
            if (field.Children == null) return;
            for (int i = 0; i < field.Children.Count; i++)
            {
                Model.HolderModule.SetFieldOnGrid(field.Children[i]);
            }
        }
    }
}
