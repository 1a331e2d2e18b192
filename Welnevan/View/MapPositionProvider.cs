using Welnevan.Controller.Services;
using UnityEngine;

namespace Welnevan.View
{
    /// <summary>
    /// Turns positions on the map art into world positions. The maps are stacked upwards, one
    /// above the other, each scaled so that its width (MapWidth art pixels) fills the camera's
    /// width; the bottom of the first map is at the bottom of the screen when the camera stands
    /// at y = 0. A height on the whole map (an episode's yPos) is counted in maps: 12.5 is
    /// half-way up the 13th map. A point on one map's art is in art pixels from its bottom-left.
    /// </summary>
    public static class MapPositionProvider
    {
        /// <summary>The width of one map's art, in art pixels.</summary>
        public const float MapWidth = 720f;

        /// <summary>The height of one map's art, in art pixels.</summary>
        public const float MapHeight = 1280f;

        /// <summary>World units per art pixel: the art fills the camera's width.</summary>
        public static float MapScale()
        {
            var camera = CameraUtils.main;
            // With orthographicSize 6.4 and aspect 0.5625, the camera is 7.2 units wide, which
            // gives 0.01 units per art pixel.
            return camera.orthographicSize * 2f * camera.aspect / MapWidth;
        }

        /// <summary>The height of one map in world units.</summary>
        public static float ScaledHeight()
        {
            // At that scale, one map is 12.8 units high.
            return MapHeight * MapScale();
        }

        /// <summary>The world y of a height on the map, counted in maps.</summary>
        public static float ToMapY(float yPos)
        {
            // Subtracting the half height puts height 0 at the screen bottom when the camera is at
            // y = 0. Height 1 then gives 12.8 - 6.4 = 6.4.
            return yPos * ScaledHeight() - CameraUtils.main.orthographicSize;
        }

        /// <summary>The world y of the bottom of the map of this index.</summary>
        public static float MapBottom(int mapIndex)
        {
            return ToMapY(mapIndex);
        }

        /// <summary>The world position of a point on the art of the map of this index.</summary>
        public static Vector3 ToWorld(int mapIndex, float x, float y)
        {
            var scale = MapScale();
            // The art is centred on x = 0, so pixel 360 lands at x 0.
            return new Vector3((x - MapWidth / 2f) * scale, MapBottom(mapIndex) + y * scale, 0f);
        }

        /// <summary>The index of the map shown at this world y.</summary>
        public static int MapIndexAt(float worldY)
        {
            // This inverts ToMapY and rounds down. y = 7 gives (7 + 6.4) / 12.8 = 1.05, so map 1.
            // A y below the first map gives a negative index, which callers clamp.
            return (int)System.Math.Floor((worldY + CameraUtils.main.orthographicSize) / ScaledHeight());
        }
    }
}
