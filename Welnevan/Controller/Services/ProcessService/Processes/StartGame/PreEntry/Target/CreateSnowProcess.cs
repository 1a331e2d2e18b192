/*
 * Adds a ground tile from the target's ground asset under every level-data field with a non-zero
 * Target value, completing in one Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public class CreateSnowProcess : IProcess
  {
    private readonly IBoardModel Model;
    private readonly IBoardView View;
    private bool completed;

    public CreateSnowProcess(IBoardModel model, IBoardView view)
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
      foreach (var field in Model.Data.Fields)
      {
        // Any non-zero value counts, unlike an exact match on 1.
        if (HasParameters(field))
        {
          View.TileCreator.AddTile(Model.Target.groundAsset, new Point(field.PositionX, field.PositionY),
            SortOrder.SortVertically(0.9002f, field.PositionY));
        }
      }

      completed = true;
    }

    private bool HasParameters(FieldData field)
    {
      return field.Target != 0;
    }
  }
}
