/*
 * Builds the view for one field and adds up to three behaviours: a movement, a hit reaction and a
 * clipper. Each behaviour is picked by the first matching rule in a fixed chain, so when a field
 * meets several rules the earliest one wins and later ones are never tried. The rules combine the
 * field's type, its asset path, its stake and pole values, and the target of the board's current
 * model, which is read through the view when Create runs. A field that matches no rule in a chain
 * gets no behaviour of that kind.
 */
using System;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View.Clip;
using Welnevan.Controller.Services.Game.View.Hit;
using Welnevan.Controller.Services.Game.View.Move;
using Welnevan.Model;
using Welnevan.Model.Game.Objects;

namespace Welnevan.Controller.Services.Game.View
{
    public class FieldCreator : IFieldCreator
    {
        private readonly IBoardView View;

        public FieldCreator(IBoardView view)
        {
            View = view;
        }

        public IFieldView Create(IFieldModel fieldModel)
        {
            // The three chains run independently. A car field, for example, receives CarMove,
            // CarHit and CarClipper.
            IFieldView fieldView = new FieldView(View, fieldModel);
            AttachMovementIfShould(fieldModel, fieldView);
            AttachHitIfShould(fieldModel, fieldView);
            AttachClipperIfShould(fieldModel, fieldView);
            return fieldView;
        }

        /// <summary>
        /// The ambulance test comes before the rail test, and both need a target field. On a train
        /// or tram board, a target field gets RailVehicleMove, and so does a blocker.
        /// </summary>
        private void AttachMovementIfShould(IFieldModel fieldModel, IFieldView fieldView)
        {
            if (IsCarMovement(fieldModel))
            {
                fieldView.SetMovement(new CarMove(View, fieldModel));
                return;
            }
            if (IsAmbulanceMovement(fieldModel))
            {
                fieldView.SetMovement(new AmbulanceMove(View, fieldModel));
                return;
            }
            if (IsRunnerMovement(fieldModel))
            {
                fieldView.SetMovement(new RunnerMove(View, fieldModel));
                return;
            }
            // Train and tram boards share one movement class.
            if (IsTrainMovement(fieldModel) || IsTramMovement(fieldModel))
            {
                fieldView.SetMovement(new RailVehicleMove(View, fieldModel));
                return;
            }
            if (IsPoliceCarMovement(fieldModel))
            {
                fieldView.SetMovement(new PoliceMove(View, fieldModel));
                return;
            }
            if (IsRollerMovement(fieldModel))
            {
                fieldView.SetMovement(new RollerMove(View, fieldModel));
                return;
            }
        }

        /// <summary>
        /// A car field always gets CarHit. For blockers, a stake above zero takes precedence over
        /// the smog and pole rules, so a blocker with stake 2 and pole 1 gets StakeHit. Target
        /// fields get the hit that matches the board target, checked in the order bin, tire,
        /// balloon, wreck, colour target. The barrier test comes last and ignores the field type.
        /// </summary>
        private void AttachHitIfShould(IFieldModel fieldModel, IFieldView fieldView)
        {
            if (fieldModel.IsTypeOf(FIELDS.Car))
            {
                fieldView.SetHit(new CarHit(View));
                return;
            }
            if (IsStake(fieldModel))
            {
                fieldView.SetHit(new StakeHit(View));
                return;
            }
            if (IsBin(fieldModel))
            {
                fieldView.SetHit(new BinHit(View));
                return;
            }
            if (IsTire(fieldModel))
            {
                fieldView.SetHit(new TireHit(View));
                return;
            }
            if (IsBalloon(fieldModel))
            {
                fieldView.SetHit(new BalloonHit(View));
                return;
            }
            if (IsWreck(fieldModel))
            {
                fieldView.SetHit(new WreckHit(View));
                return;
            }
            if (IsSmog(fieldModel))
            {
                fieldView.SetHit(new SmogHit(View));
                return;
            }
            if (IsPole(fieldModel))
            {
                fieldView.SetHit(new PoleHit(View));
                return;
            }
            if (IsChangeablePole(fieldModel))
            {
                fieldView.SetHit(new ChangeablePoleHit(View));
                return;
            }
            if (IsColorTarget(fieldModel))
            {
                fieldView.SetHit(new ColorTargetHit(View));
                return;
            }
            if (IsBarrier(fieldModel))
            {
                fieldView.SetHit(new BarrierHit(View));
            }
        }

        /// <summary>
        /// Car, runner and target fields, plus the two wagon assets matched by exact,
        /// case-sensitive path, share CarClipper. Police fields get their own clipper, and every
        /// other field gets none.
        /// </summary>
        private void AttachClipperIfShould(IFieldModel fieldModel, IFieldView fieldView)
        {
            if (fieldModel.IsTypeOf(FIELDS.Car) || fieldModel.IsTypeOf(FIELDS.Runner) ||
                fieldModel.IsTypeOf(FIELDS.Target) || fieldModel.Asset.Equals("trainWagon/TrainWagon.prefab")
                || fieldModel.Asset.Equals("tramWagon/TramWagon.prefab"))
            {
                fieldView.SetClipper(new CarClipper(View));
                return;
            }
            if (fieldModel.IsTypeOf(FIELDS.Police))
            {
                fieldView.SetClipper(new PoliceClipper(View));
            }
        }

        /// <summary>
        /// Both rail checks depend on the board target rather than the field. The same blocker
        /// field gets a movement on a train board but none on a board with another target.
        /// </summary>
        private bool IsTrainMovement(IFieldModel fieldModel)
        {
            return View.Model.Target.isTrain() &&
                   (fieldModel.IsTypeOf(FIELDS.Target) || fieldModel.IsTypeOf(FIELDS.Blocker));
        }

        private bool IsTramMovement(IFieldModel fieldModel)
        {
            return View.Model.Target.isTram() &&
                   (fieldModel.IsTypeOf(FIELDS.Target) || fieldModel.IsTypeOf(FIELDS.Blocker));
        }

        private bool IsCarMovement(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Car);
        }

        private bool IsAmbulanceMovement(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Target) && View.Model.Target.isAmbulance();
        }

        private bool IsRunnerMovement(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Runner);
        }

        private bool IsStake(IFieldModel fieldModel)
        {
            // A stake of zero or below counts as no stake.
            return fieldModel.IsTypeOf(FIELDS.Blocker) && fieldModel.Stake > 0;
        }

        private bool IsBin(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Target) && View.Model.Target.isBin();
        }

        private bool IsTire(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Target) && View.Model.Target.isTire();
        }

        private bool IsBalloon(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Target) && View.Model.Target.isBalloon();
        }

        private bool IsWreck(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Target) && View.Model.Target.isWreck();
        }

        private bool IsColorTarget(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Target) && View.Model.Target.isColorTarget();
        }

        private bool IsPoliceCarMovement(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Police);
        }

        private bool IsRollerMovement(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Roller);
        }

        private bool IsSmog(IFieldModel fieldModel)
        {
            // Unlike the wagon checks, the smog asset match ignores case.
            return fieldModel.IsTypeOf(FIELDS.Blocker)
                && string.Equals(fieldModel.Asset, "smog/smog.prefab", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Pole values 1 and 2 select PoleHit. Any other value, 0 included, fails this check.
        /// </summary>
        private bool IsPole(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Blocker) && (fieldModel.Pole == 1 ||
                                                           fieldModel.Pole == 2);
        }

        /// <summary>
        /// Pole values 3 and 4 select ChangeablePoleHit. A blocker with values 1 and 2 is caught
        /// earlier by IsPole.
        /// </summary>
        private bool IsChangeablePole(IFieldModel fieldModel)
        {
            return fieldModel.IsTypeOf(FIELDS.Blocker) && (fieldModel.Pole == 3 ||
                                                           fieldModel.Pole == 4);
        }

        private bool IsBarrier(IFieldModel fieldModel)
        {
            // Matches any asset whose path begins with this prefix, whatever the field type. The
            // comparison follows the current culture because no comparison type is given.
            return fieldModel.Asset.StartsWith("Barrier/Barrier");
        }
    }
}
