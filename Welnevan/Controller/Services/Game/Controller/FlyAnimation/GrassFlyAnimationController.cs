/*
 * Animates grass collection through the queued base, so points are handled 0.2 s apart. For each
 * point it flies the target sprite from the tile, plays a grass start animation on the tile, and
 * plays another at the GUI target 1.1 s later.
 */
using Welnevan.Controller.Services.Game.Model;
using Welnevan.Controller.Services.Game.View;
using Welnevan.Controller.Utils;

namespace Welnevan.Controller.Services.Game.Controller.FlyAnimation
{
    public class GrassFlyAnimationController : AbstractQueuedFlyAnimationController
    {
        public const float topAnimationDelay = 1.1f;

        public GrassFlyAnimationController(IBoardView view, IBoardModel model) : base(view, model)
        {
        }

        protected override UnityEngine.Vector3 TargetPositionOffset()
        {
            return UnityEngine.Vector3.zero;
        }

        protected override void DoAnimate(Point position)
        {
            Animate(View.PositionProvider.GetPosition(position));

            View.AnimationService.GetGrassStartAnimation()
                .SetPosition(View.PositionProvider.GetPosition(position))
                .SetScale(View.PositionProvider.TileScale)
                .Build();

            // targetPosition is set here because the Animate call above has already cached it.
            View.AnimationService.GetGrassStartAnimation().SetPosition(targetPosition)
                .SetScale(View.PositionProvider.TileScale)
                .Delay(topAnimationDelay)
                .Build();
        }
    }
}
