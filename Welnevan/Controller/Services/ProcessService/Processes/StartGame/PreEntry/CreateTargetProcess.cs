/*
 * Chooses, once at construction, the setup step that matches the level target kind, then forwards
 * completion checks and processing to it. Kinds are tested in a fixed order and the first match
 * wins; train and tram targets share the rails setup.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
    public class CreateTargetProcess : IAbstractProcess
    {
        /// <summary>
        /// Stays null when the target matches none of the tested kinds.
        /// </summary>
        private IProcess SubProcess;

        public CreateTargetProcess(IBoardModel model, IBoardView view)
        {
            SetProcess(model, view);
        }

        /// <summary>
        /// Returns the chosen sub-process, which may be null.
        /// </summary>
        public IProcess ActiveProcess()
        {
            return SubProcess;
        }

        /// <summary>
        /// With no sub-process the step counts as complete at once and needs no Process call.
        /// </summary>
        public bool IsComplete()
        {
            if (SubProcess == null)
                return true;

            return SubProcess.IsComplete();
        }

        public void Process()
        {
            if (SubProcess != null)
                SubProcess.Process();
        }

        /// <summary>
        /// Because this runs in the constructor, the model's Target must already be set when the
        /// process is created; changing the target later does not change the choice.
        /// </summary>
        private void SetProcess(IBoardModel model, IBoardView view)
        {
            if (model.Target.isTrain() || model.Target.isTram())
            {
                SubProcess = new CreateRailsProcess(model, view);
            }
            else if (model.Target.isSnow())
            {
                SubProcess = new CreateSnowProcess(model, view);
            }
            else if (model.Target.isChopper())
            {
                SubProcess = new CreateChopperLandingProcess(model, view);
            }
            else if (model.Target.isGrass())
            {
                SubProcess = new CreateGrassProcess(model, view);
            }
            else if (model.Target.isBin())
            {
                SubProcess = new CreateBinProcess(model, view);
            }
            else if (model.Target.isTire())
            {
                SubProcess = new CreateTireProcess(model, view);
            }
            else if (model.Target.isBalloon())
            {
                SubProcess = new CreateBalloonProcess(model, view);
            }
            else if (model.Target.isWreck())
            {
                SubProcess = new CreateWreckProcess(model, view);
            }
            else if (model.Target.isColorTarget())
            {
                SubProcess = new CreateColorTargetProcess(model, view);
            }
        }
    }
}
