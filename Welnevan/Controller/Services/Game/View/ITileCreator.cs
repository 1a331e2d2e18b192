/*
 * Creates, looks up and removes the GameObjects that draw the board. These are backgrounds, rails,
 * frames and tiles, placed by grid point and, for tiles, by an optional sort order or direction.
 */
using System.Collections.Generic;
using Welnevan.View;
using UnityEngine;
using Point = Welnevan.Controller.Utils.Point;

namespace Welnevan.Controller.Services.Game.View
{
    public interface ITileCreator : Destroyable
    {
        GameObject GetBackground();

        GameObject AddBackground(string spritePath, Point point);

        GameObject AddRail(string spritePath, Point point, bool shouldFlipX);

        void AddTile(string spritePath, Point point, float sortOrder);

        void AddTile(string spritePath, Point point);

        void AddFrame(GameObject tile, Point point);

        GameObject GetTile(Point point, float sortOrder);

        /// <summary>
        /// Returns every tile at the point in a dictionary keyed by string. GetTile, by contrast,
        /// picks a single tile by its sort order.
        /// </summary>
        Dictionary<string, GameObject> GetTiles(Point point);

        void RemoveTile(Point point, float sortOrder);
        /// <summary>
        /// Unlike AddTile, this takes a prefab path and a sprite path together, plus a scale.
        /// </summary>
        void AddScaledTile(string prefabPath, string spritePath, Point point, Vector2 scale);

        void AddTile(string prefab, int direction, Point point, float sortOrder);
    }
}
