/*
 * In a single Process call, asks the board's finish controller to end the board if its conditions
 * are met, refreshes idle animations, and marks itself complete.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry
{
  public class ComplexNextCheckFinishProcess : IProcess
  {
    private readonly IBoardModel Model;
    private bool completed;

    public ComplexNextCheckFinishProcess(IBoardModel model)
    {
      Model = model;
    }

    public bool IsComplete()
    {
      return completed;
    }

    public void Process()
    {
      Model.FinishController.FinishIfShould();
      Model.IdleAnimationController.Refresh();
      completed = true;
    }
  }
}
