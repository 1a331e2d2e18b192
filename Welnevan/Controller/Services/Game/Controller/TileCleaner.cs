/*
 * Clears a single board cell for bonus effects by choosing a handler from what occupies the cell.
 * Init must run before Clean, because it fetches the blocker and status behaviours and, on snow
 * targets, the snow strategy. Clean tests the field against a fixed priority order and applies at
 * most one handler. It then separately strips snow from the tile beneath. The addScore flag
 * controls point awards and also decides whether a car hit counts as cleared or destroyed.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.Controller.Behaviours;
using Welnevan.Controller.Services.Game.Controller.Target;
using Welnevan.Controller.Services.Game.View;
using System;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Model;

namespace Welnevan.Controller.Services.Game.Controller
{
    public class TileCleaner : ITileCleaner
    {
        private readonly IBoardModel Model;
        private readonly IBoardView View;

        /// <summary>
        /// The smog, stake, pole and changeable-pole checks return false when their behaviour is
        /// null, so those handlers are skipped rather than called.
        /// </summary>
        private ISmogBehaviour SmogBehaviour;
        private IStakeBehaviour StakeBehaviour;
        private IPoleBehaviour PoleBehaviour;
        private IChangeablePoleBehaviour ChangeablePoleBehaviour;
        private ISleepBehaviour SleepBehaviour;
        private ITarpaulinBehaviour TarpaulinBehaviour;

        /// <summary>
        /// Stays null unless the level's target is snow, which makes the snow loop in Clean a
        /// no-op.
        /// </summary>
        private ISnowTargetStrategy SnowStrategy;

        public TileCleaner(IBoardModel model, IBoardView view)
        {
            Model = model;
            View = view;
        }

        public void Init()
        {
            SmogBehaviour = Model.BehaviourController.GetBehaviour<ISmogBehaviour>();
            StakeBehaviour = Model.BehaviourController.GetBehaviour<IStakeBehaviour>();
            SleepBehaviour = Model.BehaviourController.GetBehaviour<ISleepBehaviour>();
            PoleBehaviour = Model.BehaviourController.GetBehaviour<IPoleBehaviour>();
            ChangeablePoleBehaviour = Model.BehaviourController.GetBehaviour<IChangeablePoleBehaviour>();
            TarpaulinBehaviour = Model.BehaviourController.GetBehaviour<ITarpaulinBehaviour>();

            if (Model.Target.isSnow())
            {
                // The as-cast leaves SnowStrategy null if the current strategy does not implement
                // ISnowTargetStrategy, which also turns the snow loop off.
                SnowStrategy = Model.TargetController.Strategy as ISnowTargetStrategy;
            }
        }

        public void Clean(Utils.Point position, bool addScore = true)
        {
            var field = Model.GetField(position.x, position.y);
            var tile = Model.GetTile(position.x, position.y);

            // Order decides the handler. Cars and rollers with a sleep state go to their own
            // branches, so the HasSleep branch only catches other fields, and only if they are not
            // smog or stake blockers. An empty cell (null field) matches no branch.
            if (IsCar(field))
            {
                HitField(field, addScore);
            }
            else if (IsRoller(field))
            {
                HitFieldWithRoller(field, addScore);
            }
            else if (IsSmog(field))
            {
                SmogBehaviour.Escape(field, addScore);
            }
            else if (IsStake(field))
            {
                StakeBehaviour.Escape(field, addScore);
            }
            else if (HasSleep(field))
            {
                SleepBehaviour.RemoveWithAnim(field, addScore);
            }
            else if (IsPole(field))
            {
                PoleBehaviour.Escape(field, addScore);
            }
            else if (IsChangeablePole(field))
            {
                ChangeablePoleBehaviour.Escape(field, addScore);
            }

            // Runs until tile.Target is no longer positive, so one Clean removes every snow layer
            // whatever was on the field. For example, a tile with Target 3 keeps calling Escape
            // until Target reaches 0 or less.
            while (IsSnow(tile))
            {
                SnowStrategy.Escape(tile);
            }
        }

        /// <summary>
        /// A roller is not removed. Tarpaulin and sleep are stripped, then its animation is set to
        /// SHOW and then to NONE.
        /// </summary>
        private void HitFieldWithRoller(IFieldModel field, bool addScore)
        {
            if (field.HasState(CarStateTypes.TARPAULIN))
            {
                TarpaulinBehaviour.RemoveWithoutStatuses(field, addScore);
            }

            // shortened version of remove status sleep because statuses are replaced as well
            if (field.HasState(CarStateTypes.SLEEP))
            {
                SleepBehaviour.RemoveWithoutAnim(field, addScore);
            }
            // Runs whether or not the sleep state was present a moment earlier.
            field.RemoveStatus(CarStateTypes.SLEEP);
            field.ReplaceAnimation(AnimationHashes.SHOW);
            field.ReplaceAnimation(AnimationHashes.NONE);
        }

        /// <summary>
        /// Points and hit type go together: with addPoints a car run is scored, its value is shown
        /// at the field and the hit is Cleared, while without it no points are added and the hit is
        /// Destroyed.
        /// </summary>
        private void HitField(IFieldModel field, bool addPoints)
        {
            // don't play clean animation
            // in case of collision with other 
            // elements land animation is player
            RemoveStatuses(field, addPoints);

            // add points and run score fx even when no matching tile for car nearby
            if (addPoints)
            {
                // Added before GetLastCarRun so the score effect shows this run's points.
                Model.ScoreController.AddCarRun();
                View.ShowScoreFx(Model.ScoreController.GetLastCarRun(), CarColorTypes.GetColorFromAsset(field.Asset), View.PositionProvider.GetPosition(field.Position));
            }

            Model.HitField(field, 1, addPoints ? HitType.Cleared : HitType.Destroyed);
        }

        /// <summary>
        /// With tarpaulin, sleep and blocked states are removed without animation; without
        /// tarpaulin, blocked goes through the animated remover and sleep is removed with its
        /// animation.
        /// </summary>
        private void RemoveStatuses(IFieldModel field, bool addScore)
        {
            if (field.HasState(CarStateTypes.TARPAULIN))
            {
                TarpaulinBehaviour.RemoveWithoutStatuses(field, addScore);
                // make this cleaning process behave as regular tarpaulin damage
                // if other statuses are not involved
                if (field.HasState(CarStateTypes.SLEEP))
                {
                    SleepBehaviour.RemoveWithoutAnim(field, addScore);
                }
                if (field.HasState(CarStateTypes.BLOCKED))
                {
                    Model.MatchController.Remover.RemoveWithoutAnim(field);
                }
            }
            else
            {
                if (field.HasState(CarStateTypes.BLOCKED))
                {
                    Model.MatchController.Remover.Remove(field);
                }
                if (field.HasState(CarStateTypes.SLEEP))
                {
                    SleepBehaviour.RemoveWithAnim(field, addScore);
                }
            } 
        }


        private bool IsCar(IFieldModel field)
        {
            return field != null && field.IsTypeOf(FIELDS.Car);
        }

        private bool IsRoller(IFieldModel field)
        {
            return field != null && field.IsTypeOf(FIELDS.Roller);
        }

        /// <summary>
        /// A tile counts as snowy only while a snow strategy exists and its Target is positive.
        /// </summary>
        private bool IsSnow(ITileModel tile)
        {
            return SnowStrategy != null && tile != null && tile.Target > 0;
        }

        private bool IsSmog(IFieldModel field)
        {
            if (SmogBehaviour == null || field == null)
            {
                return false;
            }

            // The asset path is compared ignoring case.
            return field.IsTypeOf(FIELDS.Blocker) &&
                string.Equals(field.Asset, "smog/smog.prefab", StringComparison.OrdinalIgnoreCase);
        }


        private bool IsStake(IFieldModel field)
        {
            if (StakeBehaviour == null || field == null)
            {
                return false;
            }

            return field.IsTypeOf(FIELDS.Blocker) && field.Stake > 0;
        }

        private bool IsPole(IFieldModel field)
        {
            if (PoleBehaviour == null || field == null)
            {
                return false;
            }

            // Pole value 2 selects the plain pole handler; values 3 and 4 go to the
            // changeable-pole check below, and any other value matches neither.
            return field.IsTypeOf(FIELDS.Blocker) && field.Pole == 2;
        }

        private bool IsChangeablePole(IFieldModel field)
        {
            if (ChangeablePoleBehaviour == null || field == null)
            {
                return false;
            }

            return field.IsTypeOf(FIELDS.Blocker) && (field.Pole == 3 || field.Pole == 4);
        }

        private bool HasSleep(IFieldModel field)
        {
            return field != null && field.HasState(CarStateTypes.SLEEP);
        }
    }
}
