/*
 * Attaches train wagons whose count comes from the level target's parameter.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public class AttachTrainWagonsProcess : AttachWagonsProcess
  {
    public AttachTrainWagonsProcess(IBoardModel model) : base(model)
    {
    }

    protected override int Wagons
    {
      // Zero or a negative value attaches no wagons, because the base class skips counts that are
      // not positive.
      get { return this.Model.Data.Target.parameter; }
    }

    protected override string WagonPrefab
    {
      get { return "trainWagon/TrainWagon.prefab"; }
    }
  }
}
