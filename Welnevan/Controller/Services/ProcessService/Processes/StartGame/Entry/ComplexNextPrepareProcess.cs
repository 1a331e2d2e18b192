/*
 * Moves per-section results into the next board. The play service is told the section finished as
 * soon as the process is constructed, not when it runs. Process copies the moves left and adds the
 * target progress total to the GUI's permanent progress, completing in one call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.Entry
{
  public class ComplexNextPrepareProcess : IProcess
  {
    private readonly ICarServices Services;
    private readonly IBoardModel Model;
    private readonly IBoardView View;
    private bool completed;

    public ComplexNextPrepareProcess(ICarServices services, IBoardModel model, IBoardView view)
    {
      Services = services;
      Model = model;
      View = view;
      // This runs at construction, so it happens even if Process is never called.
      Services.PlayService.OnSectionFinished();
    }
    
    public bool IsComplete()
    {
      return completed;
    }

    public void Process()
    {
      // Overwrites this board's move count with the current moves-left count from the game service
      // model.
      Model.Data.Moves = Services.GameService.Model.MovesLeftController.Count;
      View.GuiView.IncreasePermanentProgress(Services.GameService.Model.TargetController.Progress.Total);
      completed = true;
    }
  }
}
