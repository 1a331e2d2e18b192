/*
 * Applies per-field rules from level data before the board starts. Fields with a positive Barrier
 * get an asset, are added to the board model, and have their tile's barrier set. Any roller-type
 * field turns on the helper's Roller flag. Both checks are independent, so one field can trigger
 * both. The process completes in one Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
  public class SpecialRulesProcess : IProcess
  {
    private readonly IBoardModel model;
    private bool completed;

    public SpecialRulesProcess(IBoardModel model)
    {
      this.model = model;
    }

    public bool IsComplete()
    {
      return this.completed;
    }

    public void Process()
    {
      foreach (var field in this.model.Data.Fields)
      {
        this.CheckSpecialRules(field);
      }

      this.completed = true;
    }

    private void CheckSpecialRules(FieldData field)
    {
      if (field.Barrier > 0)
      {
        this.SetBarrier(field);
      }

      if (field.isTypeOf(FIELDS.Roller))
      {
        this.SetRoller(field);
      }
    }

    private void SetBarrier(FieldData field)
    {
      // The asset must be set before AddField so the added field carries it.
      field.Asset = this.FindAsset(field);
      this.model.AddField(field);
      // The tile at the field's position must already exist in the model for this assignment.
      this.model.GetTile(field.PositionX, field.PositionY).Barrier = field.Barrier;
    }

    private void SetRoller(FieldData field)
    {
      // Any single roller field is enough; the flag is set and never cleared here.
      model.Helper.Roller = true;
    }

    /// <summary>
    /// A barrier equal to EditorUtils.BarrierSign is not a base barrier and gets an empty asset
    /// name; a base barrier gets a direction-based prefab name ending in ".prefab".
    /// </summary>
    private string FindAsset(FieldData data)
    {
      if (this.IsBaseBarrier(data))
      {
        return PrefabUtils.GetBaseBarrierByDirection((Direction)data.Direction, false) + ".prefab";
      }

      return "";
    }

    private bool IsBaseBarrier(FieldData field)
    {
      return field.Barrier > 0 && field.Barrier != EditorUtils.BarrierSign;
    }
  }
}
