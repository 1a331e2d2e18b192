using System.Collections.Generic;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Services.LayerService;
using Welnevan.Controller.Services.PoolService;
using Welnevan.Controller.Utils;
using Welnevan.Model;
using UnityEngine;

namespace Welnevan.Controller.Services.TutorialService
{
    /// <summary>
    /// Darkens the board for a tutorial step with the pooled "TutorialBlend", over the whole screen
    /// (Full) or over the board's tiles only (Medium), and leaves the tiles the step shows uncovered:
    /// each of them gets a "TutorialBlendHole", a mask of the blend's sprite that the blend shows only
    /// outside of, cut out of the blend. Undraw removes the holes and
    /// puts the blend back into the pool.
    /// </summary>
    public class BlendDrawer : IBlendDrawer
    {
        public const string HoleName = "TutorialBlendHole";

        // In front of the board's fields and effects, behind the helper hand.
        public const float BlendZ = -3f;
        public const float HoleZ = -3.1f;

        private readonly IPoolService PoolService;
        private readonly ILayerService LayerService;
        private readonly List<GameObject> holes = new List<GameObject>();

        private GameObject blend;

        public BlendDrawer(IPoolService poolService, ILayerService layerService)
        {
            PoolService = poolService;
            LayerService = layerService;
        }

        public void Draw(List<Point> visibleTiles, IBoardView boardView)
        {
            Draw(visibleTiles, boardView, BlendDrawerSize.Medium);
        }

        public void Draw(Point tile, IBoardView boardView, BlendDrawerSize size = BlendDrawerSize.Medium)
        {
            Draw(new List<Point> { tile }, boardView, size);
        }

        public void Draw(IBoardView view, BlendDrawerSize size = BlendDrawerSize.Medium)
        {
            Draw(new List<Point>(), view, size);
        }

        public void Undraw()
        {
            foreach (GameObject hole in holes)
            {
                if (hole != null)
                {
                    Object.Destroy(hole);
                }
            }
            holes.Clear();

            if (blend != null)
            {
                PoolService.SetObject(blend);
            }
            blend = null;
        }

        private void Draw(List<Point> visibleTiles, IBoardView view, BlendDrawerSize size)
        {
            Undraw();

            Rect area = size == BlendDrawerSize.Full ? GetScreenArea() : GetBoardArea(view);
            blend = PoolService.GetObject(PrefabUtils.TUTORIAL_BLEND);
            Vector2 center = new Vector2(area.x + area.width / 2f, area.y + area.height / 2f);
            Place(blend.transform, view.Fields, center, BlendZ, new Vector3(area.width, area.height, 1f));
            SpriteRenderer blendRenderer = blend.GetComponent<SpriteRenderer>();
            blendRenderer.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;

            float fieldSize = view.PositionProvider.GetFieldSize();
            foreach (Point tile in visibleTiles)
            {
                GameObject hole = new GameObject(HoleName);
                hole.AddComponent<SpriteMask>().sprite = blendRenderer.sprite;
                Place(hole.transform, view.Fields, view.PositionProvider.GetPosition(tile), HoleZ, new Vector3(fieldSize, fieldSize, 1f));
                holes.Add(hole);
            }
        }

        private static void Place(Transform transform, Transform parent, Vector2 position, float z, Vector3 scale)
        {
            transform.SetParent(parent, false);
            transform.position = new Vector3(position.x, position.y, z);
            transform.rotation = Quaternion.identity;
            transform.localScale = scale;
        }

        // The screen as the main camera sees it, in world units.
        private Rect GetScreenArea()
        {
            Vector2 size = LayerService.GetDimensions();
            Vector3 center = CameraUtils.main != null ? CameraUtils.main.transform.position : Vector3.zero;
            return new Rect(center.x - size.x / 2f, center.y - size.y / 2f, size.x, size.y);
        }

        // The board's tiles, from the centre of the first to the centre of the last, one field wider.
        private static Rect GetBoardArea(IBoardView view)
        {
            Point dimension = view.Model.Dimension;
            float fieldSize = view.PositionProvider.GetFieldSize();
            Vector2 first = view.PositionProvider.GetPosition(new Point(0, 0));
            Vector2 last = view.PositionProvider.GetPosition(new Point(dimension.x - 1, dimension.y - 1));
            float width = dimension.x * fieldSize;
            float height = dimension.y * fieldSize;
            Vector2 center = (first + last) / 2f;
            return new Rect(center.x - width / 2f, center.y - height / 2f, width, height);
        }
    }
}
