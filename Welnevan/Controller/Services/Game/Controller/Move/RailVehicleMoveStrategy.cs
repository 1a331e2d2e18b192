/*
 * Drives a rail vehicle (train or tram) and its wagons cell by cell along a path found on the
 * board, locking the view for the whole trip. Move starts a trip and registers it in
 * MovingVehicles. Each FieldMovedEvent for a registered field advances it one point until the path
 * runs out. At that point the vehicle either hands off to the escape handler or puts its wagons
 * back on the grid and unlocks. A looping sound is kept in one shared clip field while vehicles
 * move.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.AudioService;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.View;
using Welnevan.View.Game;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class RailVehicleMoveStrategy : IMoveStrategy, Destroyable
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;

        /// <summary>
        /// Holds the active trip for each vehicle field. An entry exists from Move until the trip
        /// finishes or escapes. FieldMovedEvents for fields absent here go to Escape.
        /// </summary>
        private readonly Dictionary<IFieldModel, IRailVehicleMovement> MovingVehicles = new Dictionary<IFieldModel, IRailVehicleMovement>();
        /// <summary>
        /// Remembers the direction each vehicle had before its last step, so a later Move can start
        /// with that value. A field with no entry starts with 0.
        /// </summary>
        private readonly Dictionary<IFieldModel, int> VehicleToPreviousDirection = new Dictionary<IFieldModel, int>();

        public IRailVehicleMoveHelper Helper { get; set; }
        public IRailVehicleEscape Escape { get; set; }

        public ISoundClip soundClip;
        
        public RailVehicleMoveStrategy(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            Helper = CreateMoveHelper(model, view);
            Escape = new RailVehicleEscape(model, view, Helper);
            model.EventService.AddListener<FieldMovedEvent>(OnMoveFinished);
        }

        /// <summary>
        /// Reads the target type from the Model field, which the constructor has already assigned.
        /// A target that is neither train nor tram leaves Helper null.
        /// </summary>
        private IRailVehicleMoveHelper CreateMoveHelper(IBoardModel model, IBoardView view)
        {
            if (Model.Target.isTrain())
            {
                return new TrainMoveHelper(model, view);
            }
            else if (Model.Target.isTram())
            {
                return new TramMoveHelper(model, view);
            }

            return null;
        }

        public void Move(IFieldModel field)
        {
            // Increases the lock once per trip. The lock is decreased in DefaultFinish; the escape
            // path does not decrease it in this class.
            View.Locker.Increase("TrainMoveStrategy:Move");

            IRailVehicleMovement movement = CreateMovement(field);

            if (!VehicleToPreviousDirection.TryGetValue(field, out int previousDirection))
            {
                previousDirection = 0;
            }

            // Dictionary.Add throws if the same field is already mid-trip, so a vehicle must
            // finish before it is moved again.
            MovingVehicles.Add(field, movement);

            Helper.UpdateVehicle(field, movement.GetNextPoint());

            // Wagons are taken off the grid while travelling and are only re-placed by
            // UpdateWagonPositionsOnGrid when the trip ends normally.
            RemoveWagonsFromGrid(field);

            movement.PreviousDirection = previousDirection;
            Helper.UpdateWagons(field, movement);

            PlaySound();
        }

        public void Destroy()
        {
            Model.EventService.RemoveListener<FieldMovedEvent>(OnMoveFinished);
            VehicleToPreviousDirection.Clear();
            Escape.Destroy();
        }

        private IRailVehicleMovement CreateMovement(IFieldModel field)
        {
            return new RailVehicleMovement(
                Model,
                field.Position,
                Model.FinderModule.Helper.FindRailVehicleMovePath(field),
                field.Direction
            );
        }

        /// <summary>
        /// Runs for every FieldMovedEvent on the board. A registered vehicle takes one more step;
        /// any other field is passed to Escape.
        /// </summary>
        private void OnMoveFinished(FieldMovedEvent e)
        {
            IRailVehicleMovement movement = null;

            if (MovingVehicles.TryGetValue(e.fieldView.Model, out movement))
            {
                MoveVehicle(e.fieldView.Model, movement);
            }
            else
            {
                Escape.OnMoveFinished(e);
            }
        }

        private void MoveVehicle(IFieldModel field, IRailVehicleMovement movement)
        {
            // Stores the direction from before UpdateDirection, so the stored value lags the
            // vehicle's facing by one step.
            SetPreviousDirection(field, movement);

            movement.UpdateDirection();
            field.ReplaceDirection(movement.CurrentDirection);

            // Moves the field's grid entry from the movement's previous position to the field's
            // current position.
            Model.HolderModule.UpdateFieldPosition(field, movement.PreviousPosition);

            var stacked = Helper.SpawnWagonIfShould(field);

            if (movement.HasNextPoint())
            {
                // A wagon spawned this step is removed from the grid like the other travelling
                // wagons, but only while points remain.
                if (stacked != null)
                {
                    Model.HolderModule.RemoveFieldOnGrid(stacked);
                }

                Helper.UpdateVehicle(field, movement.GetNextPoint());
                Helper.UpdateWagons(field, movement);
            }
            else
            {
                OnMovementFinished(field);
            }
        }

        private void RemoveWagonsFromGrid(IFieldModel field)
        {
            if (field.Children == null)
            {
                return;
            }

            for (int i = 0; i < field.Children.Count; i++)
            {
                Model.HolderModule.RemoveFieldOnGrid(field.Children[i]);
            }
        }

        /// <summary>
        /// Looks one cell ahead in the final facing direction to decide whether the vehicle leaves
        /// the board or stops in place.
        /// </summary>
        private void OnMovementFinished(IFieldModel field)
        {
            Point nextPoint = Model.FinderModule.Helper.GetNextPosition(field.Position, field.Direction);

            if (Helper.IsEscape(nextPoint))
            {
                EscapeFinish(field);
            }
            else
            {
                DefaultFinish(field);
            }
            StopSound();
        }

        /// <summary>
        /// The movement is removed from MovingVehicles before Escape takes it, so later move events
        /// for this field are routed to Escape.
        /// </summary>
        private void EscapeFinish(IFieldModel field)
        {
            IRailVehicleMovement movement = MovingVehicles[field];

            MovingVehicles.Remove(field);

            Escape.Execute(field, movement);
        }

        private void DefaultFinish(IFieldModel field)
        {
            UpdateWagonPositionsOnGrid(field);
            MovingVehicles.Remove(field);
            View.Locker.Decrease("TrainMoveStrategy:DefaultFinish");
        }

        private void UpdateWagonPositionsOnGrid(IFieldModel field)
        {
            if (field.Children == null)
            {
                return;
            }

            for (int i = 0; i < field.Children.Count; i++)
            {
                Model.HolderModule.SetFieldOnGrid(field.Children[i]);
            }
        }

        private void SetPreviousDirection(IFieldModel field, IRailVehicleMovement movement)
        {
            if (!VehicleToPreviousDirection.ContainsKey(field))
            {
                VehicleToPreviousDirection.Add(field, movement.CurrentDirection);
            }
            else
            {
                VehicleToPreviousDirection[field] = movement.CurrentDirection;
            }
        }

        /// <summary>
        /// At most one looping clip plays, however many vehicles move, because it starts only when
        /// soundClip is null.
        /// </summary>
        private void PlaySound()
        {
            if (soundClip == null)
            {
                soundClip = View.AudioService.GetSoundClip("train_movement").PlayLooping();
            }
        }

        /// <summary>
        /// Stops the shared loop and plays a one-shot clip at volume 1. Whichever vehicle finishes
        /// first ends the loop.
        /// </summary>
        private void StopSound()
        {
            if (soundClip != null)
            {
                soundClip.Stop();
            }
            soundClip = null;
            View.AudioService.Play("train_movement2", 1f); 
        }
    }
}
