/*
 * Moves every roller on the board one cell per player turn, group by group, in the order of
 * CarConfig.MoveOrder. A player input marks the strategy dirty, and Check then collects movable
 * rollers into per-direction lists sorted by position. Move walks those lists: each roller may
 * turn back before stepping, then hits a car, smog or stake, or simply moves. Every roller in a
 * group must report completion, through SetNextRoller or OnHitComplete, before the next group
 * starts. When the groups are exhausted, the sign and move controllers are reset and the view lock
 * taken in Move is released.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Services.TweenService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.View;
using Welnevan.View.Game;

namespace Welnevan.Controller.Services.Game.Controller.Move
{
    public class RollerMoveStrategy : IMovableStrategy, Destroyable
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;

        private ISmogBehaviour SmogBehaviour;
        private IStakeBehaviour StakeBehaviour;
        private ISleepBehaviour SleepBehaviour;
        private ITarpaulinBehaviour TarpaulinBehaviour;

        private List<IFieldModel> CurrentDirectionRollers;
        /// <summary>
        /// Indexed directly by direction values 1 to 4. Slot 0 stays null, so every value in
        /// CarConfig.MoveOrder must be between 1 and 4.
        /// </summary>
        private DirectedRollers[] DirectionRollers;
        /// <summary>
        /// Shared with FilterByDirection and SortByPosition, which read it as an implicit argument.
        /// It must be set before either is called.
        /// </summary>
        private int CurrentFilterDirection;
        private int CurrentRollerDirectionIndex;
        /// <summary>
        /// Counts rollers in the current group that have finished. When it equals the group size,
        /// the sequence advances to the next direction.
        /// </summary>
        private int CompletedRollerDirectionIndex;
        /// <summary>
        /// Set only by player input and cleared by Move, so Check reports work at most once per
        /// input.
        /// </summary>
        private bool ShouldUpdate;

        protected IHitAction HitAction;
        
        public RollerMoveStrategy(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        public void Init()
        {
            SmogBehaviour = Model.BehaviourController.GetBehaviour<ISmogBehaviour>();
            StakeBehaviour = Model.BehaviourController.GetBehaviour<IStakeBehaviour>();
            SleepBehaviour = Model.BehaviourController.GetBehaviour<ISleepBehaviour>();
            TarpaulinBehaviour = Model.BehaviourController.GetBehaviour<ITarpaulinBehaviour>();
            HitAction = new RollerHitAction(View, OnHitComplete);
            DirectionRollers = new DirectedRollers[5];
            DirectionRollers[2] = new DirectedRollers();
            DirectionRollers[4] = new DirectedRollers();
            DirectionRollers[3] = new DirectedRollers();
            DirectionRollers[1] = new DirectedRollers();
            Model.EventService.AddListener<PlayerInputEvent>(OnPlayerInput);
        }

        /// <summary>
        /// Rebuilds DirectionRollers for every direction in MoveOrder, skipping sleeping and
        /// tarpaulin-covered rollers. It returns true if any group is non-empty. Without a pending
        /// input it returns false and leaves the old lists untouched.
        /// </summary>
        public bool Check()
        {
            if (ShouldUpdate)
            {
                CurrentRollerDirectionIndex = 0;
                List<IFieldModel> rollers = Model.FinderModule.FindFields(IsRoller)
                    .FindAll(CanMove);

                int count = 0;

                for (int i = 0; i < CarConfig.MoveOrder.Length; i++)
                {
                    CurrentFilterDirection = CarConfig.MoveOrder[i];
                    DirectionRollers[CurrentFilterDirection].Rollers = SortByPosition(rollers.FindAll(FilterByDirection));
                    count += DirectionRollers[CurrentFilterDirection].Rollers.Count;
                }

                return count > 0;
            }
            return false;
        }

        public void Reset()
        {
            CurrentRollerDirectionIndex = 0;
        }

        public int Priority => 1;

        public void Destroy()
        {
            Model.EventService.RemoveListener<PlayerInputEvent>(OnPlayerInput);
        }

        public void Move()
        {
            View.Locker.Increase("RollerStrategy:Move");
            ShouldUpdate = false;
            CheckSequence();
        }

        private void CheckSequence()
        {
            // The index runs over MoveOrder positions, not direction values. Once it passes the
            // last position, the whole sequence is done.
            if (CarConfig.MoveOrder.Length > CurrentRollerDirectionIndex)
            {
                UpdateRoller();
            }
            else
            {
                View.Model.SignController.Reset();
                View.Model.MoveController.ResetDirection();
                View.Locker.Decrease("RollerStrategy:CheckSequence");
            }
        }

        /// <summary>
        /// Has the tween-callback signature so it can be passed to TweenService.Delay in
        /// SetNextRoller.
        /// </summary>
        protected void MoveNext(ITween tween)
        {
            CheckSequence();
        }

        private void UpdateRoller()
        {
            // Resets the completion count per group. An empty group skips straight to the next
            // index by recursion.
            CompletedRollerDirectionIndex = 0;
            CurrentFilterDirection = CarConfig.MoveOrder[CurrentRollerDirectionIndex];
            CurrentDirectionRollers = DirectionRollers[CurrentFilterDirection].Rollers;
            if (CurrentDirectionRollers.Count > 0)
            {
                foreach (IFieldModel roller in CurrentDirectionRollers)
                {
                    // The rotate check looks at the cell ahead in the current direction. After
                    // RotateRoller, MoveRoller recomputes the next cell with the new direction.
                    Point nextPosition = Model.FinderModule.Helper.GetNextPosition(roller.Position, roller.Direction);
                    var tileModel = Model.GetTile(nextPosition.x, nextPosition.y);
                    if (ShouldRotate(tileModel))
                    {
                        RotateRoller(roller);
                    }
                    MoveRoller(roller);
                }
            }
            else
            {
                CurrentRollerDirectionIndex++;
                CheckSequence();
            }
        }

        private void OnPlayerInput(PlayerInputEvent e)
        {
            ShouldUpdate = true;
        }

        /// <summary>
        /// Completion path for rollers that did not hit a car. When the last one in the group
        /// completes, the next group waits for the roller-move animation time.
        /// </summary>
        private void SetNextRoller()
        {
            CompletedRollerDirectionIndex++;
            if (CurrentDirectionRollers.Count == CompletedRollerDirectionIndex)
            {
                CurrentRollerDirectionIndex++;
                View.TweenService.Delay(
                    View.AnimationFactoryService.GetTime(AnimationReference.AnimationType.RollerMove),
                    MoveNext
                );
            }
        }
        
        /// <summary>
        /// Completion path for car hits, called back by RollerHitAction. The next group starts
        /// immediately, with no delay.
        /// </summary>
        private void OnHitComplete()
        {
            CompletedRollerDirectionIndex++;
            if (CurrentDirectionRollers.Count == CompletedRollerDirectionIndex)
            {
                CurrentRollerDirectionIndex++;
                CheckSequence();
            }
        }

        private bool FilterByDirection(IFieldModel fieldModel)
        {
            return fieldModel.Direction == CurrentFilterDirection;
        }

        /// <summary>
        /// Orders each group so rollers further ahead move first. Direction 1 sorts by ascending x,
        /// 2 by descending y, 3 by descending x, and 4 by ascending y. Any other value leaves the
        /// list unsorted.
        /// </summary>
        private List<IFieldModel> SortByPosition(List<IFieldModel> fields)
        {
            if (CurrentFilterDirection == 1)
            {
                fields.Sort((x, y)
                    => x.Position.x.CompareTo(y.Position.x)
                );
            }
            else if (CurrentFilterDirection == 2)
            {
                fields.Sort((x, y)
                    => y.Position.y.CompareTo(x.Position.y)
                );
            }
            else if (CurrentFilterDirection == 3)
            {
                fields.Sort((x, y)
                    => y.Position.x.CompareTo(x.Position.x)
                );
            }
            else if (CurrentFilterDirection == 4)
            {
                fields.Sort((x, y)
                    => x.Position.y.CompareTo(y.Position.y)
                );
            }
            return fields;
        }

        private bool CanMove(IFieldModel fieldModel)
        {
            return !fieldModel.HasState(CarStateTypes.SLEEP) &&
                   !fieldModel.HasState(CarStateTypes.TARPAULIN);
        }

        /// <summary>
        /// Smog or a stake directly ahead blocks rotation even on a blocked tile, because the
        /// roller must move into it to trigger its escape.
        /// </summary>
        private bool ShouldRotate(ITileModel tileModel)
        {
            return !IsSmog(tileModel.Model) &&
                   !IsStake(tileModel.Model) &&
                   ShouldRotateByTile(tileModel);
        }

        /// <summary>
        /// Turns the roller around: 2 becomes 4, 3 becomes 1, and 1 becomes 3. Every other value,
        /// including 4, becomes 2.
        /// </summary>
        protected virtual void RotateRoller(IFieldModel roller)
        {
            if (roller.Direction == 2)
            {
                roller.ReplaceDirection(4);
            }
            else if (roller.Direction == 3)
            {
                roller.ReplaceDirection(1);
            }
            else if (roller.Direction == 1)
            {
                roller.ReplaceDirection(3);
            }
            else
            {
                roller.ReplaceDirection(2);
            }
        }

        /// <summary>
        /// Exactly one completion path is started per roller: a car hit ends in OnHitComplete,
        /// while smog, stake and plain moves end in SetNextRoller. The roller's position is updated
        /// after that dispatch, whatever it hit.
        /// </summary>
        protected virtual void MoveRoller(IFieldModel roller)
        {
            Point nextPosition = Model.FinderModule.Helper.GetNextPosition(roller.Position, roller.Direction);
            var nextField = Model.GetField(nextPosition.x, nextPosition.y);

            Point position = roller.Position;
            if (IsCar(nextField))
            {
                HitField(nextField);
            }
            else if (IsSmog(nextField))
            {
                SmogBehaviour.Escape(nextField, true, new SmogHitAction(View, SetNextRoller, HitType.Common));
            }
            else if (IsStake(nextField))
            {
                StakeBehaviour.Escape(nextField, new StakeHitAction(View, SetNextRoller), true);
            }
            else
            {
                SetNextRoller();
            }
            roller.ReplacePosition(nextPosition);
            Model.HolderModule.UpdateFieldPosition(roller, position);
        }

        /// <summary>
        /// Strips tarpaulin, removes blocked cars through the remover, and wakes sleeping cars
        /// before scoring. Each run adds a car-run score, whose last value is shown at the car's
        /// position, and then hits the field.
        /// </summary>
        protected virtual void HitField(IFieldModel field)
        {
            if (field.HasState(CarStateTypes.TARPAULIN))
            {
                TarpaulinBehaviour.RemoveWithoutStatuses(field, true);
            }

            if (field.HasState(CarStateTypes.BLOCKED))
            {
                Model.MatchController.Remover.Remove(field);
            }

            if (field.HasState(CarStateTypes.SLEEP))
            {
                SleepBehaviour.RemoveWithAnim(field, true);
            }
            Model.ScoreController.AddCarRun();
            View.ShowScoreFx(
                Model.ScoreController.GetLastCarRun(),
                CarColorTypes.GetColorFromAsset(field.Asset),
                View.PositionProvider.GetPosition(field.Position)
            );
            Model.HitField(field, HitAction, HitType.Common);
        }

        /// <summary>
        /// A blocked tile, or a target, blocker, runner or roller occupying it, makes the roller
        /// turn around.
        /// </summary>
        protected bool ShouldRotateByTile(ITileModel tileModel)
        {
            return tileModel.IsBlocked || ShouldRotateByFiled(tileModel.Model);
        }

        protected bool ShouldRotateByFiled(IFieldModel fieldModel)
        {
            return fieldModel != null &&
                   (
                       fieldModel.IsTypeOf(FIELDS.Target) ||
                       fieldModel.IsTypeOf(FIELDS.Blocker) ||
                       fieldModel.IsTypeOf(FIELDS.Runner) ||
                       IsRoller(fieldModel)
                   );
        }

        protected bool IsCar(IFieldModel field)
        {
            return field != null && field.IsTypeOf(FIELDS.Car);
        }

        protected bool IsSmog(IFieldModel field)
        {
            // Returns false when the level has no smog behaviour, so smog fields are then treated
            // like ordinary blockers.
            if (SmogBehaviour == null || field == null)
            {
                return false;
            }
            return field.IsTypeOf(FIELDS.Blocker) && string.Equals(field.Asset, "smog/smog.prefab", StringComparison.OrdinalIgnoreCase);
        }

        protected bool IsStake(IFieldModel field)
        {
            // A blocker counts as a stake only if its Stake value is positive and the stake
            // behaviour exists.
            if (StakeBehaviour == null || field == null)
            {
                return false;
            }
            return field.IsTypeOf(FIELDS.Blocker) && field.Stake > 0;
        }

        protected bool IsRoller(IFieldModel field)
        {
            return field.IsTypeOf(FIELDS.Roller);
        }
    }

    public class DirectedRollers
    {
        public List<IFieldModel> Rollers;
    }
}
