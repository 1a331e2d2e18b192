/*
 * Creates the view for every Target field and gives those whose tile value is positive the
 * target's sprite. It completes in one Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public class CreateColorTargetProcess : IProcess
  {
    IBoardModel Model;
    IBoardView View;
    string Path;
    bool completed;

    public CreateColorTargetProcess(IBoardModel model, IBoardView view)
    {
      Model = model;
      View = view;
      // The sprite path is read at construction, so a later change to the target's sprite is not
      // picked up.
      Path = model.Target.Sprite;
    }

    public bool IsComplete()
    {
      return completed;
    }

    public void Process()
    {
      foreach (var field in Model.GameFields)
      {
        if (field.IsTypeOf(FIELDS.Target))
        {
          ModifyField(View.CreateField(field).Model);
        }
      }

      completed = true;
    }

    void ModifyField(IFieldModel fieldModel)
    {
      // Zero or negative tile values keep the sprite CreateField assigned.
      if (Model.GetTileValue(fieldModel.Position.x, fieldModel.Position.y) > 0)
      {
        fieldModel.ReplaceSprite(Path);
      }
    }
  }
}
