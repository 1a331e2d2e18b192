/*
 * Converts between grid Points and 2D world positions. It also reports the tile scale, field size
 * and camera Y position, and gives a centre point for a list of field models.
 */
using System.Collections.Generic;
using Welnevan.Controller.Services.Game.Model;
using UnityEngine;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.Game.View
{
    public interface IPositionProvider
    {
        Vector3 TileScale { get; }
        float CameraPositionY { get; }

        Vector2 GetPosition(Point position);
        
        Point GetGridPosition(Vector2 position);

        float GetFieldSize();

        float GetTileScale();
        
        Vector2 GetMatchCenter(List<IFieldModel> list);
    }
}
