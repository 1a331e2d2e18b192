/*
 * Animates snow collection through the queued base, one point every 0.2 s. For each point it
 * returns the tile's panel object to the view's pool and removes the board target tile. It then
 * flies the target sprite from the tile and plays a snow end animation on the tile, and another at
 * the GUI target 1.1 s later.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public class SnowFlyAnimationController : AbstractQueuedFlyAnimationController
    {
        public const float topAnimationDelay = 1.1f;

        public SnowFlyAnimationController(IBoardView view, IBoardModel model) : base(view, model)
        {
        }

        protected override UnityEngine.Vector3 TargetPositionOffset()
        {
            return UnityEngine.Vector3.zero;
        }

        protected override void DoAnimate(Point position)
        {
            // hide panel
            var panel = View.TileCreator.GetTile(position, SortOrder.SortVertically(0.9002f, position.y));
            View.PoolService.SetObject(panel);

            // hide board target
            View.TileCreator.RemoveTile(position, SortOrder.SortVertically(0.9002f, position.y));
            
            Animate(View.PositionProvider.GetPosition(position));


            View.AnimationService.GetSnowEndAnimation()
                .SetPosition(View.PositionProvider.GetPosition(position))
                .SetScale(View.PositionProvider.TileScale)
                .Build();

            // Runs after Animate, so targetPosition has already been cached.
            View.AnimationService.GetSnowEndAnimation().SetPosition(targetPosition)
                .SetScale(View.PositionProvider.TileScale)
                .Delay(topAnimationDelay)
                .Build();
        }
    }
}
