using System.Collections.Generic;
using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Grass grows on the tiles whose target value is above zero (CreateGrassProcess). A match that holds a car
    /// standing on grass spreads the grass to the tiles of all its cars; each tile that gets grass flies to the
    /// target icon (GrassFlyAnimationController) and counts. RemoveGrassProcess takes the grown grass back on rewind.
    /// </summary>
    public class GrassTargetStrategy : AbstractTargetStrategy
    {
        /// <summary>
        /// Passed with the tile's y to SortVertically, so grass sorts by row like the other tiles.
        /// </summary>
        private const float GrassSortOrder = 0.9002f;

        public GrassTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
        {
        }

        public override void Init()
        {
            Model.EventService.AddListener<CarDestroyEvent>(OnCarDestroy);
        }

        public override void Destroy()
        {
            Model.EventService.RemoveListener<CarDestroyEvent>(OnCarDestroy);
        }

        private void OnCarDestroy(CarDestroyEvent e)
        {
            // One car standing on grass is enough; then the tiles of every car in the match can
            // grow.
            if (!HasGrass(e.list))
            {
                return;
            }

            for (int i = 0; i < e.list.Count; i++)
            {
                Grow(Model.GetTile(e.list[i].Position.x, e.list[i].Position.y));
            }
        }

        private bool HasGrass(List<IFieldModel> match)
        {
            for (int i = 0; i < match.Count; i++)
            {
                if (Model.GetTileValue(match[i].Position.x, match[i].Position.y) > TargetLayers.None)
                {
                    return true;
                }
            }
            return false;
        }

        private void Grow(ITileModel tile)
        {
            // Tiles that already have grass are skipped, so each tile counts once. For example, a
            // match of three with one car on grass grows at most two tiles.
            if (tile == null || tile.Target > TargetLayers.None)
            {
                return;
            }

            // The tile is marked before scoring and animating, so a later match does not grow it
            // again.
            tile.Target = 1;
            View.TileCreator.AddTile(Model.Target.groundAsset, tile.Position,
                SortOrder.SortVertically(GrassSortOrder, tile.Position.y));
            Model.ScoreController.Add(ScoreType.GRASS);
            Model.FlyAnimationController.AnimateTarget(tile.Position);
        }
    }
}
