/*
 * Drives the board's settle loop after each spawn. It sweeps directions, moving every car that can
 * move in the current direction, and waits for the view locker to unlock before the next sweep.
 * When no direction yields a move, it checks sign moves, bonus or match, target, rail vehicles,
 * special moves and extra boosts, in that order. The first check that fires takes over the step.
 * When none fires, the turn ends: the next car is shown, the controllers are refreshed and the
 * finish condition is checked. direction, checkedDirectionCount and isSpawned carry the sweep
 * state between Update calls.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;
using Welnevan.View;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class MoveController : IMoveController, Destroyable
    {
        /// <summary>
        /// Used both as the wrap-around limit for direction and as the number of empty sweeps that
        /// end the direction phase.
        /// </summary>
        private const int directionCount = 4;
        
        public IMoveStrategy RailMoveStrategy { get; set; }
        public IMoveStrategy CarMoveStrategy { get; set; }
        public System.Action OnMoveFinished { get; set; }
        public bool InProgress { get { return inProgress; } }
        
        private readonly IBoardView View;
        private readonly IBoardModel Model;
        /// <summary>
        /// Index into CarConfig.MoveOrder, cycling 0..3, except just after a spawn, when it holds
        /// the spawn direction itself.
        /// </summary>
        private int direction;
        /// <summary>
        /// Counts consecutive sweeps that found nothing. It is reset whenever cars move, so the
        /// phase ends only after four empty sweeps in a row.
        /// </summary>
        private int checkedDirectionCount;
        private bool inProgress;
        /// <summary>
        /// Filled by AreMovableRailVehicles and read by MoveRailVehicles, so the check must run
        /// before the move.
        /// </summary>
        private List<IFieldModel> movableRailVehicles;
        private bool isSpawned;
        private int moveDirection;
        
        public MoveController(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
            // Each batch of moves locks the view. The next Update runs from this unlock callback,
            // not from a direct call.
            view.Locker.OnUnlocked += OnLockReleased;
            CreateStrategies();
        }

        /// <summary>
        /// The first sweep uses the spawn direction raw instead of going through MoveOrder.
        /// </summary>
        public void OnSpawn(int direction)
        {
            ResetDirection();
            this.direction = direction;
            inProgress = true;
            isSpawned = true;
            Update();
        }

        public void ResetDirection()
        {
            checkedDirectionCount = 0;
            direction = 0;
        }

        public void Destroy()
        {
            RemoveOnUnlocked();
            CarMoveStrategy.Destroy();
            RailMoveStrategy.Destroy();
        }

        public void RemoveOnUnlocked()
        {
            View.Locker.OnUnlocked -= OnLockReleased;
        }
        
        /// <summary>
        /// Sweeping pauses while a sign move is running. The next unlock after it finishes resumes
        /// the loop.
        /// </summary>
        private void OnLockReleased()
        {
            if (Model.SignController.InProgress)
            {
                return;
            }
            Update();
        }

        private void Update()
        {
            // moveDirection is kept in a field because Sort reads it later to order the batch.
            moveDirection = isSpawned ? direction : CarConfig.MoveOrder[direction];
            List<IFieldModel> fields = Model.FinderModule.Helper.FindMovableByDirection(moveDirection);
            // Advances before the result is known, so the next Update tries the next direction
            // whether or not this one moved anything.
            SetNextDirection();
            if (fields.Count > 0)
            {
                MoveCarFields(fields);
                return;
            }

            // After a spawn the count starts at -1, so the spawn sweep plus four ordered sweeps
            // all run before falling through. Example: with nothing movable, the count goes -1 to
            // 0, 1, 2, 3, then reaches 4 and stops.
            if (++checkedDirectionCount < directionCount)
            {
                // Recurses straight into the next direction, because no move means no lock and no
                // unlock callback.
                OnLockReleased();
                return;
            }

            // Each branch below either starts work that unlocks later or settles something, and
            // then returns. Their order sets priority: earlier checks win.
            if (Model.SignController.Check())
            {
                Model.SignController.Move();
                ResetDirection();
                return;
            }

            if (RefreshBonusOrCheckMatch())
            {
                ResetDirection();
                Model.SignController.Reset();
                return;
            }
            
            if (Model.TargetController.Check())
            {
                OnTarget();
                return;
            }

            if (AreMovableRailVehicles())
            {
                Model.SignController.Reset();
                MoveRailVehicles();
                return;
            }
            
            if (Model.SpecialMoveController.Check())
            {
                Model.SpecialMoveController.Move();
                ResetDirection();
                return;
            }

            if (Model.ExtraBoostController != null && Model.ExtraBoostController.Check())
            {
                // Update is passed as the callback, so the loop resumes once the boost has been
                // added.
                Model.ExtraBoostController.AddExtraBoost(Update);
                View.AudioService.Play("garage_open", 1f);
                return;
            }

            // Reached only when nothing more can happen on the board. This ends the turn.
            Model.SpecialMoveController.Reset();
            Model.SignController.Reset();
            inProgress = false;

            // A new car is offered only while the target is still open.
            if (!Model.TargetController.IsComplete())
            {
                Car car = Model.ColorController.Get();
                View.ShowCar(car);
                if (car.type != BoostType.NONE)
                {
                    View.AudioService.Play(Model.BoostService.GetBoostSound(car.type, false), 0.25f);
                }
            }

            Model.ScoreController.Refresh();
            Model.BehaviourController.Refresh();
            Model.IdleAnimationController.Refresh();
            Model.SoundController.Refresh();
            
            Model.FinishController.FinishIfShould();
        }

        private bool RefreshBonusOrCheckMatch()
        {
            if (Model.BonusCarController.Check())
            {
                Model.BonusCarController.Refresh();
                return true;
            }
            return Model.MatchController.Check();
        }

        /// <summary>
        /// Rail vehicles get first chance after a target. If they cannot move and nothing holds the
        /// locker, no unlock will arrive, so the loop restarts directly.
        /// </summary>
        private void OnTarget()
        {
            Model.SignController.Reset();
            ResetDirection();
            if (AreMovableRailVehicles())
            {
                MoveRailVehicles();
                return;
            }
            if (View.Locker.Value == 0)
            {
                OnLockReleased();
            }
        }

        private bool AreMovableRailVehicles()
        {
            // Only train and tram targets have rail vehicles, so the finder is skipped for any
            // other target.
            if (!Model.Target.isTrain() && !Model.Target.isTram())
            {
                return false;
            }
            movableRailVehicles = Model.FinderModule.Helper.FindMovableRailsVehicles();
            return movableRailVehicles.Count > 0;
        }

        private void MoveRailVehicles()
        {
            ResetDirection();
            for (int i = 0; i < movableRailVehicles.Count; i++)
            {
                RailMoveStrategy.Move(movableRailVehicles[i]);
            }
        }
        
        private void MoveCarFields(List<IFieldModel> fields)
        {
            // A successful move restarts the empty-sweep count, so four fresh empty sweeps are
            // needed before the later checks.
            checkedDirectionCount = 0;
            // Orders the cars so the ones nearest the edge they move toward go first, leaving
            // space for those behind them.
            Sort(fields);
            for (int i = 0; i < fields.Count; i++)
            {
                CarMoveStrategy.Move(fields[i]);
            }
            Model.SignController.Reset();
        }

        private void SetNextDirection()
        {
            if (isSpawned)
            {
                // -1 gives the spawn sweep one extra check on top of the four ordered ones.
                checkedDirectionCount = -1;
                direction = 0;
                isSpawned = false;
                return;
            }
            direction = ++direction < directionCount ? direction : 0;
        }

        private void Sort(List<IFieldModel> fields)
        {
            // Cases 1 and 2 sort descending on y and x. Cases 3 and 4 sort ascending. Any other
            // value leaves the order from the finder.
            switch (moveDirection)
            {
                case 1:
                    fields.Sort((x, y) => y.Position.y.CompareTo(x.Position.y));
                    break;
                case 2:
                    fields.Sort((x, y) => y.Position.x.CompareTo(x.Position.x));
                    break;
                case 3:
                    fields.Sort((x, y) => x.Position.y.CompareTo(y.Position.y));
                    break;
                case 4:
                    fields.Sort((x, y) => x.Position.x.CompareTo(y.Position.x));
                    break;
            }
        }
        
        private void CreateStrategies()
        {
            CarMoveStrategy = new CarMoveStrategy(Model);
            RailMoveStrategy = new RailVehicleMoveStrategy(Model, View);
        }
    }
}
