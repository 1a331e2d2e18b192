/*
 * Only on chopper-target levels, places a background tile scaled two times on every field whose
 * Target value is exactly 1. It works from the raw level data rather than the created field
 * models, and completes in one Process call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public class CreateChopperLandingProcess : IProcess
  {
    /// <summary>
    /// Applied to both axes of the landing tile.
    /// </summary>
    private const float chopperLandingScale = 2f;

    private readonly IBoardModel Model;
    private readonly IBoardView View;
    private bool completed;

    public CreateChopperLandingProcess(IBoardModel model, IBoardView view)
    {
      this.Model = model;
      this.View = view;
    }

    public bool IsComplete()
    {
      return this.completed;
    }

    public void Process()
    {
      if (this.Model.Target.isChopper())
      {
        this.CreateLandings();
      }

      this.completed = true;
    }

    private void CreateLandings()
    {
      foreach (var field in this.Model.Data.Fields)
      {
        if (this.IsChopperLanding(field))
        {
          this.CreateChopperLanding(field);
        }
      }
    }

    private void CreateChopperLanding(FieldData field)
    {
      // Uses the shared background tile prefab with the chopper landing sprite at the field's grid
      // position.
      this.View.TileCreator.AddScaledTile("Board/BackgroundTile.prefab", SpriteUtils.CHOPPER_LANDING,
        new Point(field.PositionX, field.PositionY), new Vector2(chopperLandingScale, chopperLandingScale));
    }

    private bool IsChopperLanding(FieldData field)
    {
      return field.Target == 1;
    }
  }
}
