using Welnevan.Controller.Services.EventService;
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Model;

// ReSharper disable once CheckNamespace
namespace Welnevan.Controller.Services.Game.Controller.Target
{
    /// <summary>
    /// Snow lies on the tiles whose target value is above zero (CreateSnowProcess). A car matched on such a tile
    /// (or a clean boost, TileCleaner) clears one layer; a tile cleared of all its snow flies to the target icon
    /// (SnowFlyAnimationController removes its panel) and counts.
    /// </summary>
    public class SnowTargetStrategy : AbstractTargetStrategy, ISnowTargetStrategy
    {
        public SnowTargetStrategy(IBoardModel model, IBoardView view) : base(model, view)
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

        /// <summary>
        /// Removes one layer per call. Tiles with no snow left are ignored, so a cleared tile
        /// counts only once.
        /// </summary>
        public void Escape(ITileModel tile)
        {
            if (tile == null || tile.Target <= TargetLayers.None)
            {
                return;
            }

            tile.Target--;
            // Score comes only when the last layer goes. For example, a value of 2 needs two calls
            // on that tile.
            if (tile.Target == TargetLayers.None)
            {
                Model.ScoreController.Add(ScoreType.SNOW);
                Model.FlyAnimationController.AnimateTarget(tile.Position);
            }
        }

        private void OnCarDestroy(CarDestroyEvent e)
        {
            for (int i = 0; i < e.list.Count; i++)
            {
                // Each matched car clears one layer of the tile it stood on.
                Escape(Model.GetTile(e.list[i].Position.x, e.list[i].Position.y));
            }
        }
    }
}
