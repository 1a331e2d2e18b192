/*
 * Builds a rail tile for every level-data field with a non-zero Target, where that value selects
 * the rail sprite and the rail shape. Bottom-right and right-top shapes are flipped horizontally.
 * Each tile then shows a dark or light background in a checkerboard pattern. Its ground child is
 * turned on only when the cell below is missing or blocked. The process completes in one Process
 * call.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;
using UnityEngine;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public class CreateRailsProcess : IProcess
  {
    /// <summary>
    /// Names of child objects the rail prefab must contain; Find returns null if they are absent,
    /// and the SetActive calls would then throw.
    /// </summary>
    private const string BGDark = "BGDark";
    private const string BGLight = "BGLight";

    private readonly IBoardModel Model;
    private readonly IBoardView View;
    private bool completed;

    public CreateRailsProcess(IBoardModel model, IBoardView view)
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
        if (HasParameters(field))
        {
          CreateRail(field);
        }
      }

      completed = true;
    }

    private void CreateRail(FieldData field)
    {
      var tile = View.TileCreator.AddRail(View.SpriteFactoryService.GetRailsSpritePath(field.Target),
        new Point(field.PositionX, field.PositionY), ShouldFlipX((RailDirection)field.Target));
      SetTileColors(tile, field.PositionX, field.PositionY);
    }

    private void SetTileColors(GameObject tile, int x, int y)
    {
      // The cell one row further down (y + 1) decides whether ground is drawn under this rail.
      var showGround = IsEmptyTile(x, y + 1);

      var darkTile = tile.transform.Find(BGDark);
      var lightTile = tile.transform.Find(BGLight);
      var darkBG = IsDark(x, y);

      darkTile.gameObject.SetActive(darkBG);
      lightTile.gameObject.SetActive(!darkBG);

      // Only the visible background's first child gets the ground toggle; the hidden one's child
      // is left as it was.
      if (darkBG)
      {
        darkTile.GetChild(0).gameObject.SetActive(showGround);
      }
      else
      {
        lightTile.GetChild(0).gameObject.SetActive(showGround);
      }
    }

    private bool HasParameters(FieldData field)
    {
      return field.Target != 0;
    }

    private bool IsDark(int x, int y)
    {
      // Checkerboard: (2,4) sums to 6 and is dark, while (2,3) sums to 5 and is light.
      return (x + y) % 2 == 0;
    }

    private bool ShouldFlipX(RailDirection direction)
    {
      return direction == RailDirection.BOTTOM_RIGHT || direction == RailDirection.RIGHT_TOP;
    }

    /// <summary>
    /// A cell outside the model's tiles counts as empty, the same as a blocked one.
    /// </summary>
    private bool IsEmptyTile(int x, int y)
    {
      var tile = Model.GetTile(x, y);
      return tile == null || tile.IsBlocked;
    }
  }
}
