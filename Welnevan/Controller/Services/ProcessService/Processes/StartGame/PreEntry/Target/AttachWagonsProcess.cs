/*
 * Gives each target field a chain of wagon fields laid along its rail path. For every Target
 * field, the field's direction is temporarily reversed so the rail path search runs backwards,
 * behind the vehicle. Wagons are created on consecutive path points up to the subclass's wagon
 * count, and then the original direction is restored. Each wagon is added to the board model as a
 * Blocker field and recorded as a child of the target. Subclasses supply only the count and
 * prefab.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using Welnevan.Model.Game.Board;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry.Target
{
  public abstract class AttachWagonsProcess : IProcess
  {
    protected readonly IBoardModel Model;

    private bool completed;

    /// <summary>
    /// Maximum number of wagons per target; a path may supply fewer.
    /// </summary>
    protected abstract int Wagons { get; }

    protected abstract string WagonPrefab { get; }

    public AttachWagonsProcess(IBoardModel model)
    {
      this.Model = model;
    }

    public bool IsComplete()
    {
      return this.completed;
    }

    public void Process()
    {
      // Runs only when the board's target is a train or a tram, whichever subclass this is.
      if (this.Model.Target.isTrain() || this.Model.Target.isTram())
      {
        if (this.Wagons > 0)
        {
          this.FindTargetsAndAttachWagons(this.Wagons);
        }
      }

      this.completed = true;
    }

    private void FindTargetsAndAttachWagons(int wagonCount)
    {
      for (var i = this.Model.GameFields.Count - 1; i >= 0; i--)
      {
        var field = this.Model.GameFields[i];
        if (field.IsTypeOf(FIELDS.Target))
        {
          this.AttachWagons(field, wagonCount);
        }
      }
    }

    private void AttachWagons(IFieldModel field, int wagonCount)
    {
      // Any children the field already had are replaced by a new empty list.
      field.Children = new List<IFieldModel>();
      var targetDirection = field.Direction;
      // The reversal and the restore around the path search must stay paired, or the target keeps
      // the reversed direction.
      field.ReplaceDirection(this.GetReversedDirection(field));
      var wagonMovePath = this.Model.FinderModule.Helper.FindRailVehicleMovePath(field);
      // Wagon i sits on path point i and faces toward point i-1. With a path [p0,p1,p2,p3] and a
      // count of 2, wagons go on p1 and p2, and p3 is left unused. A path with one point or none
      // yields no wagons.
      for (var i = 1; i < wagonMovePath.Count; i++)
      {
        if (field.Children.Count < wagonCount)
        {
          field.Children.Add(this.CreateWagon(wagonMovePath[i - 1], wagonMovePath[i]));
        }
      }

      // Clears the list returned by the path helper after use.
      wagonMovePath.Clear();
      field.ReplaceDirection(targetDirection);
    }

    private IFieldModel CreateWagon(Point nextPosition, Point position)
    {
      return this.Model.AddField(this.GetWagonData(nextPosition, position));
    }

    private FieldData GetWagonData(Point nextPosition, Point position)
    {
      return new FieldData()
      {
        Asset = this.WagonPrefab,
        Direction = this.GetWagonDirection(nextPosition, position),
        Position = position.x + "_" + position.y,
        Type = FIELDS.Blocker.ToString()
      };
    }

    private int GetReversedDirection(IFieldModel field)
    {
      return RailDirectionUtils.reversed((RailDirection) this.Model.GetTile(field.Position.x, field.Position.y).Target,
        (Direction) field.Direction);
    }

    /// <summary>
    /// Faces the wagon toward the previous path point according to the rail shape under it. For
    /// example, a horizontal tile at (5,2) with the previous point at (4,2) gives LEFT. On corner
    /// pieces, a previous point in the same column picks the horizontal facing. A tile value
    /// outside these six shapes gives Direction.NONE.
    /// </summary>
    private int GetWagonDirection(Point nextPosition, Point position)
    {
      var direction = Direction.NONE;
      switch ((RailDirection) this.Model.GetTile(position.x, position.y).Target)
      {
        case RailDirection.HORIZONTAL:
          direction = nextPosition.x < position.x ? Direction.LEFT : Direction.RIGHT;
          break;
        case RailDirection.VERTICAL:
          direction = nextPosition.y < position.y ? Direction.UP : Direction.DOWN;
          break;
        case RailDirection.LEFT_BOTTOM:
          direction = nextPosition.x == position.x ? Direction.RIGHT : Direction.UP;
          break;
        case RailDirection.BOTTOM_RIGHT:
          direction = nextPosition.x == position.x ? Direction.LEFT : Direction.UP;
          break;
        case RailDirection.RIGHT_TOP:
          direction = nextPosition.x == position.x ? Direction.LEFT : Direction.DOWN;
          break;
        case RailDirection.TOP_LEFT:
          direction = nextPosition.x == position.x ? Direction.RIGHT : Direction.DOWN;
          break;
      }

      return (int) direction;
    }
  }
}
