/*
 * Declares sign lookups: whether any sign exists, the int direction at a Point, and the tiles for
 * a direction.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller
{
    public interface ISignHelper
    {
        bool IsAnySign { get; }
        int GetDirection(Point position);
        List<ITileModel> GetTilesByDirection(int direction);
    }
}
