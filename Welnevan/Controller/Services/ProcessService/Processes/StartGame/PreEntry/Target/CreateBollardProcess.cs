/*
 * Creates view objects for every Target field and sets each one's stage sprite from its tile
 * value. Subclasses supply only MaxStage. A tile value that is positive and not equal to MaxStage
 * gets the target's base sprite name with the suffix MaxStage minus the value appended. The
 * process completes in one Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public abstract class CreateBollardProcess : IProcess
  {
    private readonly IBoardModel Model;
    private readonly IBoardView View;
    private bool completed;

    protected abstract int MaxStage { get; }

    public CreateBollardProcess(IBoardModel model, IBoardView view)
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
      var target = Model.GetTileValue(fieldModel.Position.x, fieldModel.Position.y);
      // A value of zero or less, or one equal to MaxStage, keeps the sprite CreateField gave the
      // field.
      if (target > 0 && target != MaxStage)
      {
        fieldModel.ReplaceSprite(GetSprite(target));
      }
    }

    string GetSprite(int target)
    {
      // With MaxStage 4 and a tile value of 1 the suffix is 3; a value above MaxStage gives a
      // negative suffix such as "-1".
      return Model.Target.Sprite + (MaxStage - target);
    }
  }
}
