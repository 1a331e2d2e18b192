/*
 * Bollard-style targets with a single stage, so a tile value of 1 keeps the default sprite and any
 * other positive value changes it.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public class CreateBinProcess : CreateBollardProcess
  {
    public CreateBinProcess(IBoardModel model, IBoardView view) : base(model, view)
    {
    }

    protected override int MaxStage
    {
      get { return 1; }
    }
  }
}
