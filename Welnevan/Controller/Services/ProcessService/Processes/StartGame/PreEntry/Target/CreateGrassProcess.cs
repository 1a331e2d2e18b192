/*
 * Adds a ground tile from the target's ground asset under every level-data field whose Target
 * value is exactly 1, completing in one Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public class CreateGrassProcess : IProcess
  {
    private bool completed;

    private readonly IBoardModel model;
    private readonly IBoardView view;

    public CreateGrassProcess(IBoardModel model, IBoardView view)
    {
      this.model = model;
      this.view = view;
    }

    public bool IsComplete()
    {
      return this.completed;
    }

    public void Process()
    {
      foreach (var field in this.model.Data.Fields)
      {
        if (this.IsGrass(field))
        {
          // Sort order comes from SortVertically with base 0.9002 and the field's row, so tiles in
          // different rows layer differently.
          this.view.TileCreator.AddTile(this.model.Target.groundAsset, new Point(field.PositionX, field.PositionY),
            SortOrder.SortVertically(0.9002f, field.PositionY));
        }
      }

      this.completed = true;
    }

    private bool IsGrass(FieldData field)
    {
      return field.Target == 1;
    }
  }
}
