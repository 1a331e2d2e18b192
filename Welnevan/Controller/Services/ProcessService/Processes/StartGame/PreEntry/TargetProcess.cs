/*
 * Wraps the wagon-attaching step: a train target gets the train wagon process, a tram target gets
 * the tram one, and any other target gets none. With no inner process it reports complete at once
 * and Process does nothing.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
  public class TargetProcess : IAbstractProcess
  {
    private readonly IProcess process;

    public TargetProcess(IBoardModel model)
    {
      // Train is checked first, so a target reporting both train and tram uses train wagons.
      if (model.Target.isTrain())
      {
        process = new AttachTrainWagonsProcess(model);
      }
      else if (model.Target.isTram())
      {
        process = new AttachTramWagonsProcess(model);
      }
    }

    public bool IsComplete()
    {
      if (process == null)
      {
        return true;
      }

      return process.IsComplete();
    }

    public void Process()
    {
      process?.Process();
    }

    /// <summary>
    /// Returns null when the target is neither train nor tram.
    /// </summary>
    public IProcess ActiveProcess()
    {
      return process;
    }
  }
}
