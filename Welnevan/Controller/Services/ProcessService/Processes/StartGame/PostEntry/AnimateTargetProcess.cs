/*
 * Wraps an optional animation that depends on the target type. The sub-process is chosen once at
 * construction, and Process and IsComplete forward to it. When no type matches, the process is
 * complete at once and Process does nothing.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Target;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry
{
    public class AnimateTargetProcess : IProcess
    {
        private readonly IProcess SubProcess;

        public AnimateTargetProcess(IBoardView view, IBoardModel model)
        {
            SubProcess = CreateSubProcessIfExist(view, model);
        }

        public bool IsComplete()
        {
            if (SubProcess == null)
            {
                return true;
            }
            return SubProcess.IsComplete();
        }

        public void Process()
        {
            if (SubProcess != null)
            {
                SubProcess.Process();
            }
        }

        /// <summary>
        /// May return null when the target has no matching animation.
        /// </summary>
        public object ActiveProcess()
        {
            return SubProcess;
        }

        /// <summary>
        /// The checks run in this order and the first match wins. Five target types share the
        /// bounce animation, and train and tram share the rail animation. Any other target leaves
        /// the result null.
        /// </summary>
        private IProcess CreateSubProcessIfExist(IBoardView view, IBoardModel model)
        {
            IProcess process = null;
            if (model.Target.isSnow())
            {
                process = new SnowAnimationProcess(view, model);
            }else if (model.Target.isAmbulance() || model.Target.isBin() || model.Target.isTire() || model.Target.isBalloon() || model.Target.isWreck())
            {
                process = new Welnevan.Controller.Services.ProcessService.Processes.StartGame.PostEntry.Target.BounceTargetAnimationProcess(model);
            }
            else if (model.Target.isTrain() || model.Target.isTram())
            {
                process = new RailVehicleAnimationProcess(view, model);
            }
            else if (model.Target.isGrass())
            {
                process = new GrassAnimationProcess(view, model);
            }
            else if (model.Target.isChopper())
            {
                process = new ChopperAnimationProcess(view, model);
            }
            return process;
        }
    }
}
