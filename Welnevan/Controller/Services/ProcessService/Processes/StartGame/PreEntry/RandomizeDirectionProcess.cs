/*
 * Gives each field carrying the random-direction state a direction taken from a seeded generator,
 * so the same seed and field order always give the same result. Blocked, sleeping and tarpaulin
 * fields get a value drawn directly from four choices. Every other field points toward a random
 * non-null neighbour, preferring in-bounds neighbours and falling back to an out-of-bounds one.
 * The process finishes in one Process call.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;
using Welnevan.Model;

namespace Welnevan.Controller.Services.ProcessService.Processes.StartGame.PreEntry
{
  [LogAttributes("RandomizeDirectionProcess")]
  public class RandomizeDirectionProcess : IProcess
  {
    /// <summary>
    /// The draw for special-state fields is picaRandom.next(directionsCount) plus one.
    /// </summary>
    const int directionsCount = 4;

    readonly PicaRandom picaRandom;
    readonly IBoardModel Model;
    bool completed;

    public RandomizeDirectionProcess(IBoardModel model, int seed)
    {
      Model = model;
      picaRandom = new PicaRandom(seed);
    }

    public bool IsComplete()
    {
      return completed;
    }

    public void Process()
    {
      // A null result means no matching fields, and the process still completes.
      var fields = Model.FinderModule.FindFields(HasRandomDirection);
      if (fields != null)
      {
        SetRandomDirectionForModels(fields);
      }

      completed = true;
    }

    bool HasRandomDirection(IFieldModel field)
    {
      return field.HasState(CarStateTypes.RANDOM_DIRECTION);
    }

    void SetRandomDirectionForModels(List<IFieldModel> fields)
    {
      // Random numbers are consumed in list order, so changing the order FindFields returns
      // changes every later direction.
      foreach (var field in fields)
      {
        SetDirection(field);
      }
    }

    void SetDirection(IFieldModel field)
    {
      if (IsSpecialState(field))
      {
        field.ReplaceDirection(picaRandom.next(directionsCount) + 1);
      }
      else
      {
        var point = GetRandomPointToSetDirectionAt(field);
        var direction = GetDirection(field, point);
        field.ReplaceDirection(direction);
      }
    }

    bool IsSpecialState(IFieldModel field)
    {
      return field.HasState(CarStateTypes.BLOCKED) || field.HasState(CarStateTypes.SLEEP) ||
             field.HasState(CarStateTypes.TARPAULIN);
    }

    /// <summary>
    /// Out-of-bounds neighbours are removed first, so the random pick only falls on them when no
    /// in-bounds neighbour remains.
    /// </summary>
    Point GetRandomPointToSetDirectionAt(IFieldModel field)
    {
      var neighbors = Model.FinderModule.GetNeighbours(field.Position, false).FindAll(IsNotNull);
      var outOfBounds = GetRandomOutOfBoundsNeighbour(neighbors);
      return GetRandomNeighbour(neighbors, outOfBounds);
    }

    bool IsNotNull(ITileModel tile)
    {
      return tile != null;
    }

    Point GetRandomOutOfBoundsNeighbour(List<ITileModel> neighbors)
    {
      var outOfBounds = new Point();
      // Iterates backwards so RemoveAt does not shift indexes not yet visited. When several
      // neighbours are out of bounds, the one at the lowest original index is the one returned.
      for (var i = neighbors.Count - 1; i >= 0; i--)
      {
        if (Model.BoundsModule.IsOutOfBounds(neighbors[i].Position))
        {
          outOfBounds = neighbors[i].Position;
          neighbors.RemoveAt(i);
        }
      }

      // If no neighbour was out of bounds, this is a default-constructed Point.
      return outOfBounds;
    }

    Point GetRandomNeighbour(List<ITileModel> neighbors, Point outOfBounds)
    {
      return neighbors.Count == 0 ? outOfBounds : neighbors[picaRandom.next(neighbors.Count)].Position;
    }

    /// <summary>
    /// Checks run in a fixed order, and anything not left, down or right counts as up. For a field
    /// at (3,3), the point (2,3) gives LEFT, (3,4) gives DOWN, (4,3) gives RIGHT, and (3,2) or the
    /// field's own position gives UP.
    /// </summary>
    int GetDirection(IFieldModel field, Point point)
    {
      if (IsLeft(field, point)) return (int) Direction.LEFT;
      if (IsDown(field, point)) return (int) Direction.DOWN;
      if (IsRight(field, point)) return (int) Direction.RIGHT;
      return (int) Direction.UP;
    }

    bool IsRight(IFieldModel field, Point point)
    {
      return field.Position.x < point.x;
    }

    bool IsDown(IFieldModel field, Point point)
    {
      return field.Position.y < point.y;
    }

    bool IsLeft(IFieldModel field, Point point)
    {
      return field.Position.x > point.x;
    }
  }
}
