/*
 * Attaches the board's rule behaviours before play starts. All of this happens in one Process
 * call, which then marks the process complete. Each Attach method asks the finder module for
 * fields that match one predicate and registers a behaviour with the board's BehaviourController
 * only if at least one field matched. Stops and sleeping cars are collected in a single pass over
 * every tile instead. The behaviours are attached in the order the calls appear in Process.
 */
using System;
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class BehavioursProcess : IProcess
    {
        private bool completed = false;

        private readonly IBoardModel Model;

        public BehavioursProcess(IBoardModel model)
        {
            Model = model;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            // Each of these calls reads only the board model and adds at most a few behaviours, so
            // a board without the matching features gets none of them.
            AttachSmogBehaviourIfShould();
            AttachStakeBehaviourIfShould();
            AttachBarrierBehaviourIfShould();
            AttachTarpaulinBehaviourIfShould();
            AttachStopsAndSleepBehavioursIfShould();
            AttachPoleBehavioursIfShould();
            completed = true;
        }

        private void AttachSmogBehaviourIfShould()
        {
            // The finder's result list is handed directly to the new behaviour.
            var result = Model.FinderModule.FindFields(IsSmogBlocker);
            if (result.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new SmogBehaviour(result));
            }
        }

        private void AttachStakeBehaviourIfShould()
        {
            var result = Model.FinderModule.FindFields(IsStakeField);
            if (result.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new StakeBehaviour(result));
            }
        }

        private void AttachBarrierBehaviourIfShould()
        {
            // Barrier is checked on the tile under each field, not on the field itself.
            var result = Model.FinderModule.FindFields(IsBaseBarrier);
            if (result.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new BarrierBehaviour(result));
            }
        }

        private void AttachTarpaulinBehaviourIfShould()
        {
            var result = Model.FinderModule.FindFields(IsTarpaulin);
            if (result.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new TarpaulinBehaviour(result));
            }
        }

        private void AttachPoleBehavioursIfShould()
        {
            // Fixed poles and changeable poles are found separately and get different behaviours.
            // A board can receive both.
            var result = Model.FinderModule.FindFields(IsPole);
            if (result.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new PoleBehaviour(result));
            }

            var changeablePoleResult = Model.FinderModule.FindFields(IsChangeablePole);
            if (changeablePoleResult.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new ChangeablePoleBehaviour(changeablePoleResult));
            }
        }

        private void AttachStopsAndSleepBehavioursIfShould()
        {
            // HashSets keep each stop position only once. Sleepers are kept in a list in scan
            // order.
            HashSet<Point> stopsWithSleep = new HashSet<Point>();
            HashSet<Point> stopsWithoutSleep = new HashSet<Point>();
            List<IFieldModel> sleepers = new List<IFieldModel>();

            for (int x = 0; x < Model.Dimension.x; x++)
            {
                for (int y = 0; y < Model.Dimension.y; y++)
                {
                    var tile = Model.GetTile(x, y);
                    // A tile's Model may be null, so it is checked before the sleep state is
                    // tested.
                    if (tile != null && tile.Model != null && IsSleeper(tile.Model))
                    {
                        sleepers.Add(tile.Model);
                    }
                    // A tile counts as at most one kind of stop. WithCapability goes into
                    // stopsWithoutSleep and WithSleep into stopsWithSleep.
                    if (tile != null && tile.Stop == StopVariant.WithCapability)
                    {
                        stopsWithoutSleep.Add(tile.Position);
                    }
                    else if (tile != null && tile.Stop == StopVariant.WithSleep)
                    {
                        stopsWithSleep.Add(tile.Position);
                    }
                }
            }

            if (stopsWithSleep.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new StopSleepBehaviour(stopsWithSleep));
            }
            if (stopsWithoutSleep.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new StopBlockBehaviour(stopsWithoutSleep));
            }
            // SleepBehaviour is attached if there are sleeping cars or sleep stops. Its second
            // argument is true only when no sleep stop exists. For example, 2 sleepers and 0 sleep
            // stops pass (sleepers, true), while 0 sleepers and 1 sleep stop pass (an empty list,
            // false).
            if (sleepers.Count > 0 || stopsWithSleep.Count > 0)
            {
                Model.BehaviourController.AttachBehaviour(new SleepBehaviour(sleepers, stopsWithSleep.Count == 0));
            }
        }

        /// <summary>
        /// Any positive stake value counts. Zero or negative values do not.
        /// </summary>
        private bool IsStakeField(IFieldModel fieldModel) => fieldModel.Stake > 0;

        private bool IsSmogBlocker(IFieldModel fieldModel)
        {
            // The asset path is compared without regard to case, so "Smog/Smog.prefab" matches as
            // well.
            return fieldModel.IsTypeOf(Welnevan.Model.FIELDS.Blocker) && 
                   String.Equals(fieldModel.Asset, "smog/smog.prefab", StringComparison.OrdinalIgnoreCase);
        }

        private bool IsBaseBarrier(IFieldModel field)
        {
            var tile = Model.GetTile(field.Position.x, field.Position.y);
            // Any positive barrier value qualifies except EditorUtils.BarrierSign. A field whose
            // tile is missing does not count.
            return tile != null && tile.Barrier > 0 && tile.Barrier != EditorUtils.BarrierSign;
        }

        private bool IsSleeper(IFieldModel field)
        {
            return field.HasState(CarStateTypes.SLEEP);
        }

        private bool IsTarpaulin(IFieldModel field)
        {
            // The tarpaulin state counts only on a Car or a Roller. Other field types with that
            // state are ignored.
            return IsCorrectTypeForStatusChange(field) && field.HasState(CarStateTypes.TARPAULIN);
        }

        private bool IsCorrectTypeForStatusChange(IFieldModel field)
        {
            return
                field.IsTypeOf(Welnevan.Model.FIELDS.Car) ||
                field.IsTypeOf(Welnevan.Model.FIELDS.Roller);
        }

        private bool IsPole(IFieldModel field)
        {
            return field.Pole == PoleValue.Straight || field.Pole == PoleValue.Diagonal;
        }

        private bool IsChangeablePole(IFieldModel field)
        {
            return field.Pole == PoleValue.StraightChangeable || field.Pole == PoleValue.DiagonalChangeable;
        }
    }
}
