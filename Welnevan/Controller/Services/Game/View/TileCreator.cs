/*
 * Places pooled tile objects for one board under a single Background root and records them per
 * cell, so they can be looked up or removed later. Each placed object takes its position and scale
 * from the view's PositionProvider. The float passed as sort order becomes its z coordinate and,
 * as a string, its key within that cell. Some adders register their object in the map and others
 * only place it. Destroy hands every child of the root back to the pool and then destroys the root
 * itself.
 */
using System.Collections.Generic;
using Welnevan.Controller.Utils;
using Welnevan.View;
using UnityEngine;

namespace Welnevan.Controller.Services.Game.View
{
    public class TileCreator : ITileCreator, Destroyable
    {
        private const string ChildName = "Child";
        private readonly IBoardView View;
        private Transform background;

        /// <summary>
        /// Within a cell, tiles are keyed by sortOrder.ToString(). A cell holds one object per
        /// distinct sort order, and a second Add with the same cell and order throws.
        /// </summary>
        private readonly Dictionary<Point, Dictionary<string, GameObject>> positionToObject =
            new Dictionary<Point, Dictionary<string, GameObject>>();

        public TileCreator(IBoardView view)
        {
            View = view;
            background = new GameObject("Background").transform;
        }

        /// <summary>
        /// The sprite is chosen by direction from the prefab. Direction 3 also mirrors it
        /// horizontally; any other value is drawn unflipped.
        /// </summary>
        public void AddTile(string prefab, int direction, Point point, float sortOrder)
        {
            var t = View.PoolService.GetObject(prefab);
            var sr = GetSpriteRendererAndResetScale(t);
            sr.sprite = View.SpriteFactoryService.GetDynamic(View.SpriteFactoryService
                                                                 .GetSpriteByDirection(direction, prefab));
            sr.flipX = direction == 3;
            SetPositionScaleAndParent(t, point, sortOrder, background);
            AddTileToMap(point, sortOrder, t);
        }

        /// <summary>
        /// Uses the same shift as BoardView.CreateScaledField, so a multi-cell tile covers its
        /// block. It shares z 0.9602 with AddRail, so a cell can hold only one of the two.
        /// </summary>
        public void AddScaledTile(string prefabPath, string spritePath, Point point, Vector2 scale)
        {
            var t = View.PoolService.GetObject(prefabPath);
            var sr = GetSpriteRendererAndResetScale(t);
            sr.sprite = View.SpriteFactoryService.GetDynamic(spritePath);
            SetPositionScaleAndParent(t, point, 0.9602f, background, scale);
            AddTileToMap(point, 0.9602f, t);
        }

        /// <summary>
        /// The background tile is placed at z 1 but not registered in the map, so GetTile cannot
        /// find it. The caller gets it back instead.
        /// </summary>
        public GameObject AddBackground(string spritePath, Point point)
        {
            var t = View.PoolService.GetObject("Board/BackgroundTile.prefab");
            var sr = GetSpriteRendererAndResetScale(t);
            sr.sprite = View.SpriteFactoryService.GetDynamic(spritePath);
            SetPositionScaleAndParent(t, point, 1f, background);
            return t;
        }

        /// <summary>
        /// Only places the given object under the root at z 1.1 and does not register it.
        /// </summary>
        public void AddFrame(GameObject tile, Point point)
        {
            SetPositionScaleAndParent(tile, point, 1.1f, background);
        }

        public GameObject GetBackground()
        {
            return background != null ? background.gameObject : null;
        }

        /// <summary>
        /// The default sort order is -0.005. This overload and the three-argument one given that
        /// value fill the same slot.
        /// </summary>
        public void AddTile(string spritePath, Point point)
        {
            CreateTile(spritePath, point, -0.005f);
        }

        public void AddTile(string spritePath, Point point, float sortOrder)
        {
            CreateTile(spritePath, point, sortOrder);
        }

        public GameObject AddRail(string spritePath, Point point, bool shouldFlipX)
        {
            var t = View.PoolService.GetObject("Railroad/Railroad.prefab");
            var sr = GetSpriteRendererAndResetScale(t);
            sr.sprite = View.SpriteFactoryService.GetDynamic(spritePath);
            sr.flipX = shouldFlipX;
            SetPositionScaleAndParent(t, point, 0.9602f, background);
            AddTileToMap(point, 0.9602f, t);
            return t;
        }

        /// <summary>
        /// The lookup needs the same float that was used when adding, since it is turned into the
        /// same string key. Returns null for an unknown cell or order.
        /// </summary>
        public GameObject GetTile(Point point, float sortOrder)
        {
            var tiles = GetTiles(point);
            if (tiles != null)
            {
                GameObject result;
                tiles.TryGetValue(sortOrder.ToString(), out result);
                return result;
            }
            return null;
        }

        public Dictionary<string, GameObject> GetTiles(Point point)
        {
            Dictionary<string, GameObject> t;
            if (!positionToObject.TryGetValue(point, out t))
            {
                return null;
            }
            return t;
        }

        /// <summary>
        /// Only removes the map entry. The object stays under the root and is pooled later by
        /// Destroy. The cell must already have tiles, because GetTiles returns null otherwise.
        /// </summary>
        public void RemoveTile(Point point, float order)
        {
            GetTiles(point).Remove(order.ToString());
        }

        /// <summary>
        /// The copy object is destroyed along with its texture first, so it is never returned to
        /// the pool. The remaining children are pooled counting down, so indices stay valid if
        /// pooling detaches them. Afterwards background is null and GetBackground returns null.
        /// </summary>
        public void Destroy()
        {
            DestroyBackgroundCopy();
            for (int i = background.childCount - 1; i >= 0; i--)
            {
                View.PoolService.SetObject(background.GetChild(i).gameObject);
            }
            background.gameObject.SafeDestroy();
            background = null;
        }

        /// <summary>
        /// Unlike the public adders, this checks the slot first. Repeating a call for the same cell
        /// and order reuses the existing tile and keeps its old sprite.
        /// </summary>
        private void CreateTile(string spritePath, Point point, float sortOrder)
        {
            var tile = GetTile(point, sortOrder);
            if (tile == null)
            {
                tile = View.PoolService.GetObject("Board/BackgroundTile.prefab");
                var sr = GetSpriteRendererAndResetScale(tile);
                sr.sprite = View.SpriteFactoryService.GetDynamic(spritePath);
                SetPositionScaleAndParent(tile, point, sortOrder, background);
                AddTileToMap(point, sortOrder, tile);
            }
        }

        private void SetPositionScaleAndParent(GameObject go, Point point, float z, Transform parent)
        {
            var position = View.PositionProvider.GetPosition(point);
            go.transform.position = new Vector3(position.x, position.y, z);
            go.transform.localScale = View.PositionProvider.TileScale;
            // With worldPositionStays false, the position just set is kept as a local one, so
            // coordinates are relative to the background root.
            go.transform.SetParent(parent, false);
        }

        private void SetPositionScaleAndParent(GameObject go, Point point, float z, Transform parent, Vector2 scale)
        {
            var position = View.PositionProvider.GetPosition(point);
            go.transform.position = new Vector3(
                position.x + View.PositionProvider.GetFieldSize() * (scale.x - 1) / 2,
                position.y - View.PositionProvider.GetFieldSize() * (scale.y - 1) / 2,
                z);
            go.transform.localScale = View.PositionProvider.TileScale;
            go.transform.SetParent(parent, false);
        }

        /// <summary>
        /// Prefabs with a child named Child draw through that child. Its scale is reset to one so
        /// that a reused pooled object does not keep an earlier scale. Otherwise the root's
        /// renderer is used.
        /// </summary>
        private SpriteRenderer GetSpriteRendererAndResetScale(GameObject go)
        {
            var child = go.transform.Find(ChildName);
            if (child != null)
            {
                child.localScale = new Vector3(1, 1, 1);
                return child.GetComponent<SpriteRenderer>();
            }
            return go.GetComponent<SpriteRenderer>();
        }

        private void AddTileToMap(Point point, float sortOrder, GameObject tile)
        {
            Dictionary<string, GameObject> tiles;
            if (!positionToObject.TryGetValue(point, out tiles))
            {
                tiles = new Dictionary<string, GameObject>();
                positionToObject.Add(point, tiles);
            }
            tiles.Add(sortOrder.ToString(), tile);
        }

        private void DestroyBackgroundCopy()
        {
            var t = background.Find("BackgroundCopy");
            if (t != null)
            {
                t.GetComponent<MeshRenderer>().sharedMaterial.mainTexture.SafeDestroy();
                t.gameObject.SafeDestroy();
            }
        }
    }
}
