/*
 * Builds each game field's view from the board model in a single pass, shows status markers on the
 * field models, and then marks itself complete. Type, asset and the board's target decide which
 * views are created, and the tarpaulin state takes precedence over the blocked and sleep states.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry
{
    public class CreateFieldsViewsProcess : IProcess
    {
        private readonly IBoardModel Model;
        private readonly Game.View.IBoardView View;
        /// <summary>
        /// Set only at the end of Process, so IsComplete stays false until every field has been
        /// handled.
        /// </summary>
        private bool completed;

        public CreateFieldsViewsProcess(IBoardModel model, Game.View.IBoardView view)
        {
            Model = model;
            View = view;
        }

        public bool IsComplete()
        {
            return completed;
        }

        public void Process()
        {
            foreach (var model in Model.GameFields)
            {
                if (ShouldCreateField(model))
                {
                    View.CreateField(model);
                }

                if (model.HasState(CarStateTypes.TARPAULIN))
                {
                    ShowTarpaulinStatus(model);
                }
                else
                {
                    ShowBlockedAndSleepStatusIfShould(model);
                }
            }

            completed = true;
        }

        private void ShowTarpaulinStatus(IFieldModel model)
        {
            // The tarpaulin status is shown while the hide animation is set, and the animation is
            // reset to none afterwards.
            model.ReplaceAnimation(AnimationHashes.HIDE);
            model.ShowStatus(CarStateTypes.TARPAULIN);
            model.ReplaceAnimation(AnimationHashes.NONE);
        }

        private void ShowBlockedAndSleepStatusIfShould(IFieldModel model)
        {
            // These are separate checks, so a field with both states shows both.
            if (model.HasState(CarStateTypes.BLOCKED))
            {
                model.ShowStatus(CarStateTypes.BLOCKED);
            }

            if (model.HasState(CarStateTypes.SLEEP))
            {
                model.ShowStatus(CarStateTypes.SLEEP);
            }
        }

        private bool ShouldCreateField(IFieldModel model)
        {
            if (model.IsTypeOf(FIELDS.Blocker))
            {
                // A blocker is created only if its wagon asset matches a train or tram target, or
                // if its stake is positive.
                return (Model.Target.isTrain() && model.Asset == "trainWagon/TrainWagon.prefab") || (Model.Target.isTram() && model.Asset == "tramWagon/TramWagon.prefab") || model.Stake > 0;
            }

            // A roller is always created. Other fields need a non-empty asset, and a target field
            // is skipped when the target is wreck-based.
            return model.IsTypeOf(FIELDS.Roller) || ((!model.IsTypeOf(FIELDS.Target) || !IsWreckBasedTarget()) && !string.IsNullOrEmpty(model.Asset));
        }

        private bool IsWreckBasedTarget()
        {
            return Model.Target.isBin() || Model.Target.isTire() || Model.Target.isBalloon() || Model.Target.isWreck() || Model.Target.isColorTarget();
        }
    }
}
