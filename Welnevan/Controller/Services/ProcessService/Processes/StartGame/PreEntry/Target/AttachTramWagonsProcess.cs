/*
 * Attaches a fixed three tram wagons to each target, using the tram wagon prefab.
 */
using Welnevan.Controller.Services.Game.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public class AttachTramWagonsProcess : AttachWagonsProcess
  {
    public AttachTramWagonsProcess(IBoardModel model) : base(model)
    {
    }

    protected override int Wagons
    {
      get { return 3; }
    }

    protected override string WagonPrefab
    {
      get { return "tramWagon/TramWagon.prefab"; }
    }
  }
}
