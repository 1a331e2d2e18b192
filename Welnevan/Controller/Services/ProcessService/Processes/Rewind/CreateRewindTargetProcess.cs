/*
 * Picks the rewind step for the level's target type in the constructor and delegates to it. Snow,
 * grass, wreck and chopper targets are checked in that order, and the first match wins. For any
 * other target there is no sub-process, so the process reports complete at once and Process does
 * nothing.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target;

namespace Welnevan.Controller.Services.ProcessService.Processes.Rewind
{
	public class CreateRewindTargetProcess : IAbstractProcess
	{
		private IProcess SubProcess;

		public CreateRewindTargetProcess(IBoardModel model, IBoardView view)
		{
			SetProcess(model, view);
		}

		public IProcess ActiveProcess()
		{
			// Null when no target type matched.
			return SubProcess;
		}

		public bool IsComplete()
		{
			return SubProcess != null ? SubProcess.IsComplete() : true;
		}

		public void Process()
		{
			if (SubProcess != null) SubProcess.Process();
		}

		private void SetProcess(IBoardModel model, IBoardView view)
		{
			if (model.Target.isSnow())
			{
				SubProcess = new CreateSnowProcess(model, view);
			}
			else if (model.Target.isGrass())
			{
				SubProcess = new RemoveGrassProcess(model, view);
			}
            else if (model.Target.isWreck())
            {
                SubProcess = new CreateWreckProcess(model, view);
            }
			else if (model.Target.isChopper())
			{
				SubProcess = new RewindChoppersProcess(model, view);
			}
		}
	}
}
